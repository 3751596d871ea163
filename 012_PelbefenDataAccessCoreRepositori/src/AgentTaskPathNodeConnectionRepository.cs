using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared.AgentsInventory;
using Microsoft.EntityFrameworkCore.Query;
using Kendo.Mvc.Extensions;
using LinqKit;
using System.Linq;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// DAO for CRUD-action with <see cref="AgentTaskPathNodeConnection"/>
/// </summary>
public class AgentTaskPathNodeConnectionRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AgentTaskPathNodeConnection, AgentTaskPathNodeConnectionEF>(context, mapper)
{
    #region Methods

    /// <inheritdoc/>
    protected override DbSet<AgentTaskPathNodeConnectionEF> GetEntityRepository()
    {
        // The inherited CRUD operations for node links read and write through this set.
        return _context.AgentTaskPathNodeConnection;
    }

    /// <summary>
    /// Retrieve all <see cref="AgentTaskPathNodeConnection"/> from <see cref="AgentTaskPathNodeEF"/> for a given path.
    /// </summary>
    /// <param name="agentTaskPathId">Identifier for <see cref="AgentTaskPath"/>.</param>
    /// <param name="dataQuery">Query builder for entities to retreive.</param>
    /// <returns>Paged result of <see cref="AgentTaskPathNodeConnection"/> where the parent-node or child-node is in the given <paramref name="agentTaskPathId"/>.</returns>
    public Task<DataAccessResult<AgentTaskPathNodeConnection>> GetAllFromAgentTaskPathAsync(Guid? agentTaskPathId, DataQuery dataQuery)
    {
        // A link matches when either end lies in the path, so a link crossing into another path is
        // still returned. With a null id, the equality against null matches no rows in the
        // database.
        return GetAllAsync(GetEntityRepository()
            .Where(x => x.ChildNode.AgentTaskPathId == agentTaskPathId
                     || x.ParentNode.AgentTaskPathId == agentTaskPathId), dataQuery);
    }

    /// <summary>
    /// Retrieve all <see cref="AgentTaskPathNodeConnection"/> for the given parent-node and child-node.
    /// </summary>
    /// <param name="parentNodeId">Parent node identifier.</param>
    /// <param name="childNodeId">Child node identifier.</param>
    /// <param name="dataQuery">Query builder for entities to retreive.</param>
    /// <returns>Paged result of <see cref="AgentTaskPathNodeConnection"/> where the parent-node and child-node is as the given parameter.</returns>
    public Task<DataAccessResult<AgentTaskPathNodeConnection>> GetAllAsync(Guid parentNodeId, Guid childNodeId, DataQuery dataQuery)
    {
        // More than one link can share a parent-child pair, which is why this returns a paged list
        // rather than a single entity.
        return GetAllAsync(GetEntityRepository().Where(x => x.ParentNodeId == parentNodeId && x.ChildNodeId == childNodeId), dataQuery);
    }

    /// <summary>
    /// Update condition for an <see cref="AgentTaskPathNodeConnectionEF"/> by identifier.
    /// </summary>
    /// <param name="id">Identifier for the <see cref="AgentTaskPathNodeConnection"/>.</param>
    /// <param name="condition">New value for the property <see cref="AgentTaskPathNodeConnection.Condition"/>.</param>
    /// <returns>Number of updated rows.</returns>
    public Task<int> UpdateConditionAsync(Guid id, string condition)
    {
        // ExecuteUpdateAsync writes straight to the database, skipping the change tracker and
        // SaveChanges; tracked copies keep the old Condition. Zero means no link has this id.
        return GetEntityRepository().Where(x => x.Id == id).ExecuteUpdateAsync(s => s.SetProperty(x => x.Condition, condition));
    }
    #endregion
}
