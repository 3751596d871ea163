using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// DAO for CRUD-action with <see cref="AgentTaskScheduled"/>
/// </summary>
public class AgentTaskScheduledDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AgentTaskScheduled, AgentTaskScheduledEF>(context, mapper)
{
    #region Methods

    /// <inheritdoc/>
    protected override DbSet<AgentTaskScheduledEF> GetEntityRepository()
    {
        // The inherited CRUD operations for scheduled runs read and write through this set.
        return _context.AgentTaskScheduled;
    }

    /// <summary>
    /// Retrieve all entities to execute.
    /// </summary>
    /// <param name="executionDate">Execution date - used to figure out when to execute.</param>
    /// <returns>Paged result of <see cref="AgentTaskScheduled"/>.</returns>
    public async Task<DataAccessResult<AgentTaskScheduled>> GetAllToExecute(DateTime executionDate)
    {
        // A due run is one still in Scheduled status whose planned time is at or before
        // executionDate; a run planned exactly at that instant counts.
        AgentTaskScheduledStatus statusScheduled = AgentTaskScheduledStatus.Scheduled;
        // An empty DataQuery is passed so every due run comes back in one result, with its
        // definition loaded.
        return await GetAllAsync(
            GetEntityRepository()
            .Where(x => x.ScheduledExecutionDate <= executionDate && x.Status == statusScheduled)
            .Include(x => x.AgentTaskDefinition), new DataQuery());
    }

    /// <summary>
    /// Retrieve an entity singular in execute queue.
    /// </summary>
    /// <param name="agentTaskPathId">Identifier for the AgentTaskPath.</param>
    /// <param name="queueCreatedDate">Date when item was placed into queue.</param>
    /// <returns>AgentTaskScheduled for the task path that is queued no later than the provided date; otherwise null.</returns>
    public async Task<AgentTaskScheduled?> GetLatestQueuedForTaskPathAsync(Guid agentTaskPathId, DateTime queueCreatedDate)
    {
        // Only Active runs count here, not Scheduled ones. The newest CreateDate at or before the
        // date wins; Id breaks ties so the same row is picked every time.
        AgentTaskScheduledEF? entity = await GetEntityRepository().AsNoTracking().Where(x => x.Status == AgentTaskScheduledStatus.Queued && x.AgentTaskDefinition.AgentTaskPathId == agentTaskPathId && x.CreateDate <= queueCreatedDate).OrderByDescending(x => x.CreateDate).ThenByDescending(x => x.Id).FirstOrDefaultAsync();

        return entity == null ? null : mapper.Map<AgentTaskScheduled>(entity);
    }

    /// <summary>
    /// Retrieve all entities to execute.
    /// </summary>
    /// <param name="executionDate">Execution date - used to figure out when to execute.</param>
    /// <param name="agentTaskDefinitionIds">List of definitions to check.</param>
    /// <returns>Paged result of <see cref="AgentTaskScheduled"/>.</returns>
    public async Task<DataAccessResult<AgentTaskScheduled>> GetAllToExecuteForTaskDefinitions(DateTime executionDate, List<Guid> agentTaskDefinitionIds)
    {
        // Same rule for due runs as above, limited to the given definitions. An empty id list
        // returns no runs.
        AgentTaskScheduledStatus statusScheduled = AgentTaskScheduledStatus.Scheduled;

        var query = GetEntityRepository()
            .Where(x => x.ScheduledExecutionDate <= executionDate
                     && x.Status == statusScheduled
                     && agentTaskDefinitionIds.Contains(x.AgentTaskDefinitionId))
            .Include(x => x.AgentTaskDefinition);

        return await GetAllAsync(query, new DataQuery());
    }

    /// <summary>
    /// Retrieve all entities for the grid.
    /// </summary>
    /// <param name="dataQuery">Paging and ordering parameters.</param>
    /// <returns>Paged result of <see cref="AgentTaskScheduled"/> and its total result.</returns>
    public async Task<DataAccessResult<AgentTaskScheduledInlineDto>> GetAllForGrid(DataQuery dataQuery)
    {
        // No filter is set here, so dataQuery alone decides which runs appear. Path name and id
        // come through the definition navigation.
        IQueryable<AgentTaskScheduledEF> query = GetEntityRepository();
        List<AgentTaskScheduledInlineDto> dtos = await query.AsNoTracking()
            .ApplyDataQuery(dataQuery)
            .Select(x => new AgentTaskScheduledInlineDto
            {
                Id = x.Id,
                CreateDate = x.CreateDate,
                ScheduledExecutionDate = x.ScheduledExecutionDate,
                Status = x.Status,
                Error = x.Error,
                AgentTaskPathName = x.AgentTaskDefinition.AgentTaskPath.Name,
                AgentTaskPathId = x.AgentTaskDefinition.AgentTaskPath.Id,
            }).ToListAsync();

        // The count uses the same filters without paging, so it gives the full number of matches
        // for the grid pager.
        DataAccessResult<AgentTaskScheduledInlineDto> _result = new(dtos);
        _result.SetTotalCount(
            await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .CountAsync());
        return _result;
    }
    #endregion
}
