using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Core.Schedule;

namespace Pelbefen.BusinessLogic.CMDB.ScheduleDefinition.CommandHandlers;

/// <summary>
/// Updates a schedule definition by loading it with its ExcludedDates, clearing those dates,
/// mapping the request onto the loaded entity, normalizing it and then editing and committing.
/// </summary>
internal class UpdateScheduleDefinitionCommandHandler(DAOContext context, IMapper mapper)
    : UpdateCommandHandler<UpdateScheduleDefinitionCommand, Domain.Entities.Core.Schedule.ScheduleDefinition>(context, mapper)
{
    protected override IEnumerable<string> AdditionalIncludes => ["ExcludedDates"];

    protected override ICRUDDAORepository<Domain.Entities.Core.Schedule.ScheduleDefinition> GetCRUDDAORepository()
        => _context.ScheduleDefinition;

    public override async Task<ICommandResult> Handle(UpdateScheduleDefinitionCommand request, CancellationToken cancellationToken)
    {
        // The lookup uses AdditionalIncludes, so ExcludedDates are loaded and can be cleared.
        var extendedQuery = new DataQuery
        {
            With = AdditionalIncludes.ToList()
        };
        var dao = await GetCRUDDAORepository().GetAsync(request.Id, extendedQuery);

        // When no schedule matches the id, the empty DAO result is returned unchanged and nothing
        // is written.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }
        // Clearing first means that whatever the mapping puts into ExcludedDates becomes the whole
        // set instead of being appended to the stored dates.
        dao.Data![0].ExcludedDates.Clear();
        mapper.Map(request, dao.Data![0]);
        // As on create, the entity is normalized after mapping and before it is saved.
        dao.Data![0].Normalize();
        await GetCRUDDAORepository().EditAsync(dao.Data![0]);
        await _context.CommitAsync();
        // The returned result wraps the same DAO result, which now holds the edited entity.
        return new CommandResult(dao);
    }
}
