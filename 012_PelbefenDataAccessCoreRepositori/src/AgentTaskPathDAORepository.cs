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
    #endregion
}
