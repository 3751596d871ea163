/*
 * Serves task scheduler definitions through the shared CRUD repository, whose base methods read
 * the TaskSchedulerDefinition set returned by GetEntityRepository.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.TaskScheduler;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class TaskSchedulerDefinitionDAORepository : CRUDDAORepository<TaskSchedulerDefinition, TaskSchedulerDefinitionEF>
{
    public TaskSchedulerDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    { }

    protected override DbSet<TaskSchedulerDefinitionEF> GetEntityRepository()
    {
        return _context.TaskSchedulerDefinition;
    }


    public virtual Task<Helpers.DataAccessResult<TaskSchedulerDefinition>> GetAllEnabledAsync()
    {
        // Hands the base GetAllAsync a query already limited to rows with IsEnabled set, with a
        // fresh DataQuery, so the caller passes no query options.
        return GetAllAsync(_context.TaskSchedulerDefinition.Where(c => c.IsEnabled), new DataQuery());
    }
}
