/*
 * Finds a task template definition by its ItmId, or inserts one built from the given template when
 * none exists, and returns the Id of the found or new row. The insert is saved at once through the
 * shared context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Automation;
using TaskTemplateDefinitionEF = Pelbefen.DataAccess.Entities.Models.TaskTemplateDefinitionEF;

namespace Pelbefen.DataAccess.Core.Repositories;

public class TaskTemplateDefinitionDAORepository : CRUDDAORepository<TaskTemplateDefinitionDO, TaskTemplateDefinitionEF>
{
    public TaskTemplateDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    { }

    protected override DbSet<TaskTemplateDefinitionEF> GetEntityRepository()
    {
        return _context.TaskTemplateDefinition;
    }


    public async Task<Guid?> GetOrCreateTaskTemplateDefinitionIdByITMId(TaskTemplateDefinitionDO _template)
    {
        // The projection is to a Guid, so FirstOrDefaultAsync gives Guid.Empty rather than null
        // when no row has this ItmId, and the check below uses that as the not-found signal.
        var ttdId = await GetEntityRepository().Where(x => x.ItmId == _template.ItmId).Select(x => x.Id).FirstOrDefaultAsync();

        if (ttdId == Guid.Empty)
        {
            // The new row takes the caller's Id rather than a generated one and is scoped to the
            // context's DralaDexId.
            var ttd = new TaskTemplateDefinitionEF()
            {
                Id = _template.Id,
                DralaDexId = _context.DralaDexId,
                Name = _template.Name,
                Description = _template.Description,
                ItmId = _template.ItmId
            };
            await _context.TaskTemplateDefinition.AddAsync(ttd);
            // SaveChangesAsync commits this row together with any other changes pending on the
            // shared context.
            await _context.SaveChangesAsync();
            ttdId = ttd.Id;
        }

        // A Guid.Empty result is returned as null.
        return ttdId == Guid.Empty ? null as Guid? : ttdId;
    }
}
