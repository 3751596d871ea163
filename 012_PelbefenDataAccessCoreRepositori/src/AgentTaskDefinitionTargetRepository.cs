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

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// DAO for CRUD-action with <see cref="AgentTaskDefinitionTarget"/>
/// </summary>
public class AgentTaskDefinitionTargetRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AgentTaskDefinitionTarget, AgentTaskDefinitionTargetEF>(context, mapper)
{
    #region Methods

    /// <inheritdoc/>
    protected override DbSet<AgentTaskDefinitionTargetEF> GetEntityRepository()
    {
        // The base CRUD operations read and write through this set, so every inherited query works
        // on the AgentTaskDefinitionTarget table.
        return _context.AgentTaskDefinitionTarget;
    }

    /// <summary>
    /// Retrieves the list of agent Ids targeted by a given task definition: its agent targets and
    /// the current members of its conditional group targets (a policy keeps its groups as
    /// targets), each agent once.
    /// </summary>
    /// <param name="id">The GUID of the task definition.</param>
    /// <returns>List of <see cref="Guid"/> values.</returns>
    public async Task<List<Guid>> GetIdsForAgentTaskDefinition(Guid id)
    {
        // Targets without an agent are skipped, so AgentId!.Value cannot throw; an unknown
        // definition id gives an empty list, not null.
        var members = _context.AgentRelation.Where(r => GetEntityRepository().Any(x => x.AgentTaskDefinitionId == id && x.AgentConditionalGroupId != null && x.AgentConditionalGroupId == r.AgentConditionalGroupId)).Select(r => r.AgentId);
        return await GetEntityRepository().Where(x => x.AgentTaskDefinitionId == id && x.AgentId != null).Select(x => x.AgentId!.Value).Union(members).ToListAsync();
    }
    #endregion
}
