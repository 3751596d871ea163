using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using System.Linq;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Queries;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// DAO for CRUD-action with <see cref="AgentTaskPathNode"/>
/// </summary>
public class AgentTaskPathNodeRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AgentTaskPathNode, AgentTaskPathNodeEF>(context, mapper)
{
    #region Methods

    /// <inheritdoc/>
    protected override DbSet<AgentTaskPathNodeEF> GetEntityRepository()
    {
        // The inherited CRUD operations for path nodes read and write through this set.
        return _context.AgentTaskPathNode;
    }

    /// <summary>
    /// Retrieve all <see cref="AgentTaskPathNode"/> from <see cref="AgentTaskPathEF"/> for a given path.
    /// </summary>
    /// <param name="agentTaskPathId">Identifier for <see cref="AgentTaskPathEF"/>.</param>
    /// <param name="dataQuery">Query builder for entities to retreive.</param>
    /// <returns>Paged result of <see cref="AgentTaskPathNode"/> where the parent is in the given <paramref name="agentTaskPathId"/>.</returns>
    public Task<DataAccessResult<AgentTaskPathNode>> GetAllForPathAsync(Guid? agentTaskPathId, DataQuery dataQuery)
    {
        // base. is written out because the call needs the inherited query-plus-DataQuery overload.
        // A null id matches no rows.
        return base.GetAllAsync(GetEntityRepository().Where(x => x.AgentTaskPathId == agentTaskPathId), dataQuery);
    }
    #endregion
}
