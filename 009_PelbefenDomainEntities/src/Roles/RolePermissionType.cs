/*
 * Distinguishes granting a role permission from revoking one.
 */
namespace Pelbefen.Domain.Entities.Roles;

public enum RolePermissionType
{
	Grant,
	Revoke
}
