
namespace Pelbefen.DataAccess.Entities.Models.Permissions;

/// <summary>
/// Represents a single permission assigned to a role or user.
/// Provides a normalized representation of access rights across the system.
/// Inherits shared identity and audit information from <see cref="SoftDeleteEntity"/>,
/// allowing common metadata such as creation and modification details to be tracked.
/// </summary>
public class PermissionEF : SoftDeleteEntity
{
	/// <summary>
	/// Contextualizes the permission.
	/// </summary>
	public PermissionContext Context { get; set; } = PermissionContext.None;

	/// <summary>
	/// Specifies the command executed under the permission.
	/// </summary>
	public PermissionCommand Command { get; set; } = PermissionCommand.None;

	/// <summary>
	/// Identifies the role linked with this permission.
	/// </summary>
	public Guid? RoleId { get; set; }

	/// <summary>
	/// Specifies the intent of the permission (allow or deny).
	/// </summary>
	public PermissionIntent Intent { get; set; } = PermissionIntent.Allow;

	/// <summary>
	/// Specifies the scope of the permission.
	/// </summary>
	public PermissionScope Scope { get; set; } = PermissionScope.ViewOnly;

	/// Parent permission in the permission tree; null for a top-level permission.
	public Guid? ParentId { get; set; }

	public PermissionEF? Parent { get; set; }

	public Int32 Code { get; set; }

	public String? Name { get; set; }

	public String? Description { get; set; }

	public ICollection<PermissionEF> Children { get; set; } = new List<PermissionEF>();
}
