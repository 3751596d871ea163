/*
 * Reads, updates and clones roles in the EF Role set through the shared context inherited from
 * CRUDDAORepository. List lookups pass a filtered query and a DataQuery to the base GetAllAsync,
 * which returns the mapped domain Role results. Single-value lookups project only the Id. Bulk
 * flag changes run as direct database updates. CloneAsync reads a role untracked with its
 * permissions, gives the copy a fresh identity and adds it through the base AddAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Role Data access object repository
/// </summary>
public class RoleDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<Role, RoleEF>(context, mapper)
{
    /// <summary>
    /// Determinate Role entity repository
    /// </summary>
    /// <returns></returns>
    protected override DbSet<RoleEF> GetEntityRepository()
    {
        return _context.Role;
    }

    public Task<DataAccessResult<Role>> GetBySystemCode(Guid systemTypeCode,
        DataQuery? dataQuery = null)
    {
        return GetAllAsync(_context.Role
                .Where(x => x.SystemCode == systemTypeCode), dataQuery ?? new DataQuery()
        );
    }

    public Task<DataAccessResult<Role>> GetBySystemCodeAsNoTracking(Guid systemTypeCode,
        DataQuery? dataQuery = null)
    {
        return GetAllAsync(_context.Role.AsNoTracking()
                .Where(x => x.SystemCode == systemTypeCode), dataQuery ?? new DataQuery()
        );
    }

    public async Task<Guid?> GetRoleIdByName(string name)
    {
        // Names are compared case-insensitively by upper-casing both sides inside the query.
        var roleId = await _context.Role
            .Where(x => x.Name.ToUpper() == name.ToUpper())
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        // A Guid projection with no matching row yields Guid.Empty, so that value is turned into
        // null.
        return roleId != Guid.Empty ? roleId : null;
    }


    public async Task<Guid?> GetRoleIdBySystemCode(Guid systemTypeCode)
    {
        var roleId = await _context.Role
            .Where(x => x.SystemCode == systemTypeCode)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        return roleId != Guid.Empty ? roleId : null;
    }

    public async Task<Dictionary<string, Guid>> GetRoleNameIdDictionary()
    {
        var result = await _context.Role.Select(x => new { x.Name, x.Id }).ToListAsync();
        // Keys are lower-cased, so two roles named "Admin" and "admin" collide and ToDictionary
        // throws.
        var dict = result.ToDictionary(x => x.Name.ToLower(), x => x.Id);

        return dict;
    }

    public async Task AddRoleIfNotExists(string name)
    {
        // The new row is only tracked by the context and reaches the database when the context's
        // changes are saved.
        if (!await _context.Role.AnyAsync(x => x.Name.ToUpper() == name.ToUpper()))
            await _context.Role.AddAsync(
                new RoleEF { Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, Name = name });
    }

    public async Task SetBusinessApproverForNoAgent()
    {
        var dbQuery = _context.Role.Where(x => !x.IsAgentServiceDesk && !x.IsAgentManagement);

        // ExecuteUpdateAsync issues one UPDATE in the database and does not touch entities already
        // tracked by the context.
        await dbQuery.ExecuteUpdateAsync(x =>
            x.SetProperty(p => p.BusinessApprover, true));
    }

    public Task<bool> ExistsWithPermission(Guid roleId, Guid permissionId)
    {
        return GetEntityRepository().AnyAsync(x =>
            x.Id == roleId
            && x.RolePermissions.Any(rp => rp.PermissionId == permissionId)
        );
    }

    public async Task<DataAccessResult<Role>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
    {
        return
            await base.GetAllAsync(GetEntityRepository().Where(x => ids.Contains(x.Id)).AsNoTracking(), dataQuery);
    }

    public override async Task<Guid> CloneAsync(Guid id, string? cloneName)
    {
        // Reading untracked with RolePermissions lets the loaded object be re-added under a new Id
        // instead of modifying the existing row.
        var data = (await GetAsNoTrackingAsync([id], new DataQuery().AddWith("RolePermissions")));

        var copy = data.Data[0];

        copy.Id = Guid.NewGuid();
        // Clearing SystemCode keeps lookups by system code from matching the copy.
        copy.SystemCode = null;

        // Determinate what entity is it
        INamed entity = copy;
        if (entity != null!)
        {
            // With no cloneName, a role named "Editor" becomes "Editor (Copy)".
            entity.Name = !string.IsNullOrEmpty(cloneName) ? cloneName : entity.Name + " (Copy)";
        }

        foreach (var rolePermission in copy.RolePermissions)
        {
            // Each copied permission link is pointed at the new role id so it is inserted together
            // with the copy.
            rolePermission.RoleId = copy.Id;
        }

        await AddAsync(copy);

        return copy.Id;
    }
}
