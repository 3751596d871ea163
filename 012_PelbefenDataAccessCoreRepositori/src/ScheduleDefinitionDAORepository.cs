/*
 * Ties schedule definitions to the shared CRUD repository base by handing it the context's
 * ScheduleDefinition set, so the inherited operations work on ScheduleDefinitionEF rows for
 * ScheduleDefinition objects.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Scheduler;
using Pelbefen.Domain.Entities.Core.Schedule;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ScheduleDefinitionDAORepository : CRUDDAORepository<ScheduleDefinition, ScheduleDefinitionEF>
{
    public ScheduleDefinitionDAORepository(EntityContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override DbSet<ScheduleDefinitionEF> GetEntityRepository()
    {
        return _context.ScheduleDefinition;
    }
}
