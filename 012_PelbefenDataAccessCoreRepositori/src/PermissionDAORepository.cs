/*
 * Reads and changes permission rows through the shared CRUD base, which maps PermissionEF rows to
 * domain Permission objects. List reads pass a query to the base GetAllAsync with an empty
 * DataQuery. Deletes and the parent edit run as set-based statements straight in the database, not
 * through the context's change tracking.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class PermissionDAORepository : CRUDDAORepository<Permission, PermissionEF>
{
  public PermissionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override DbSet<PermissionEF> GetEntityRepository()
  {
    return _context.Permission;
  }

  public Task<DataAccessResult<Permission>> GetAllAsNoTracking()
  {
    return GetAllAsync(GetEntityRepository().AsNoTracking(), new DataQuery());
  }

  public Task<DataAccessResult<Permission>> GetAll(int code)
  {
    return GetAllAsync(GetEntityRepository().Where(x => x.Code == code), new DataQuery());
  }

  /// <summary>
  /// Permissions are removed together with all role-permission relations
  /// </summary>
  /// <param name="ids"> id of permissions that will be deleted</param>
  public async Task RemoveWithRolePermissionsByIds(List<Guid> ids)
  {
    // Relation rows go first so no role is left linked to a removed permission; both statements
    // run at once, outside SaveChanges, and an empty list deletes nothing.
    await _context.RolePermission
      .Where(x => ids.Contains(x.PermissionId))
      .ExecuteDeleteAsync();

    await _context.Permission
      .Where(x => ids.Contains(x.Id))
      .ExecuteDeleteAsync();
  }

  public async Task<Guid?> GetPermissionIdByCode(int code)
  {
    var permissionId = await _context.Permission
      .Where(x => x.Code == code)
      .Select(x => x.Id)
      .FirstOrDefaultAsync();

    // When no row has the code, FirstOrDefaultAsync yields the default Guid, which is returned as
    // null.
    return permissionId == default ? null : permissionId;
  }

  public async Task<PermissionEF?> GetPermissionByCode(int code)
  {
    return await _context.Permission
      .Where(x => x.Code == code)
      .FirstOrDefaultAsync();
  }

  public Task<bool> Exists(PermissionCode code)
  {
    // The enum is cast to int because Code is stored as a plain integer.
    return _context.Permission.AnyAsync(x => x.Code == (int)code);
  }

  public void EditParent(int permissionCode, Guid? parentId)
  {
    // ExecuteUpdate writes immediately and bypasses the change tracker, so a Permission already
    // tracked by this context keeps its old ParentId in memory.
    _context.Permission.Where(x => x.Code == permissionCode)
      .ExecuteUpdate(x =>
        x.SetProperty(p => p.ParentId, parentId));
  }

  // An edit changes the permission's own columns; the parent and children it may hold (already
  // tracked by this context) stay as they are.
  public override void MapDAOToEntity(Permission dao, PermissionEF entity)
    => _context.Entry(entity).CurrentValues.SetValues(mapper.Map<PermissionEF>(dao));
}
