using Pelbefen.DataAccess.Entities.Models.Permissions;

namespace Pelbefen.DataAccess.Entities.Models.Roles;

/// Database entity representing the many-to-many linkage between roles and permissions.
public class RolePermissionEF : SoftDeleteEntity
{
	/// <summary>
	/// The identifier of the <see cref="RoleEF"/> linked with this permission.
	/// </summary>
	public Guid RoleId { get; set; }

	/// The associated role entity.
	public RoleEF Role { get; set; }

	/// <summary>
	/// The identifier of the <see cref="PermissionEF"/> linked with this role.
	/// </summary>
	public Guid PermissionId { get; set; }

	/// The associated permission entity.
	public PermissionEF Permission { get; set; }

	public Int32 PermissionType { get; set; }
}
