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

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// DAO for CRUD-action with <see cref="AgentTaskPath"/>
/// </summary>
public class AgentTaskPathDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AgentTaskPath, AgentTaskPathEF>(context, mapper)
{
    #region Methods

    /// <inheritdoc/>
    protected override DbSet<AgentTaskPathEF> GetEntityRepository()
    {
        // All inherited CRUD operations for task paths go through this set; this repository adds
        // no path-specific queries.
        return _context.AgentTaskPath;
    }

    /// <summary>
    /// The path's queue entries and task definitions (with their targets) go with it (cascades in
    /// the model), which EF carries out on those it has loaded.
    /// </summary>
    public override async Task RemoveAsync(Guid id)
    {
        await _context.AgentTaskQueue.Where(x => x.AgentTaskPathId == id).LoadAsync();
        await _context.AgentTaskDefinitionTarget.Where(x => x.AgentTaskDefinition.AgentTaskPathId == id).LoadAsync();
        await _context.AgentTaskDefinition.Where(x => x.AgentTaskPathId == id).LoadAsync();
        await base.RemoveAsync(id);
    }
    #endregion
}
