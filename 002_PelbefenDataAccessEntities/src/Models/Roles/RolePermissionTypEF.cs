/*
 * Two-valued enum whose members, Grant and Revoke, mark a role permission's effect.
 */
namespace Pelbefen.DataAccess.Entities.Models.Roles;

public enum RolePermissionTypEF {
    Grant,
    Revoke
}
