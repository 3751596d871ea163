using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared.AgentsInventory;
using System.Linq;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// DAO for CRUD-action with <see cref="AgentTaskQueue"/>
/// </summary>
public class AgentTaskQueueRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AgentTaskQueue, AgentTaskQueueEF>(context, mapper)
{
    #region Methods

    /// <inheritdoc/>
    protected override DbSet<AgentTaskQueueEF> GetEntityRepository()
    {
        // The inherited CRUD operations for agent queues read and write through this set.
        return _context.AgentTaskQueue;
    }

    /// <summary>
    /// Retrieve all <see cref="AgentTaskQueue"/> for agent.
    /// </summary>
    /// <param name="agentId">Identifier for <see cref="AgentEF"/>.</param>
    /// <param name="status">Filter based on status. If null, no status filter is applied.</param>
    /// <param name="dataQuery">Query builder for entities to retreive.</param>
    /// <returns>Paged result of <see cref="AgentTaskQueue"/> where the assigned agent matches the identifier and is of a given status.</returns>
    public Task<DataAccessResult<AgentTaskQueue>> GetAllForAgentAsync(Guid agentId, AgentTaskQueueStatus? status, DataQuery dataQuery)
    {
        // The agent filter is always applied; the status filter is added only when a status is
        // passed.
        IQueryable<AgentTaskQueueEF> query = GetEntityRepository().Where(x => x.AgentId == agentId);
        if (status.HasValue)
        {
            query = query.Where(x => x.Status == status.Value);
        }

        // Paging and sorting from dataQuery are applied after both filters, so the total reflects
        // the filtered set.
        return GetAllAsync(query, dataQuery);
    }
    #endregion
}
