using Pelbefen.DataAccess.Entities.Models.Roles;

namespace Pelbefen.DataAccess.Entities.Models.Dictionaries;

/// <summary>
/// Represents the relationship between a dictionary value and a permission group.
/// This allows dictionary values to be conditionally available based on user permissions.
/// </summary>
/// <remarks>
/// Inherits from <see cref="SoftDeleteEntity"/>, so audit tracking
/// (creator/modifier identifiers and timestamps) is handled automatically
/// by the data context.
/// </remarks>
public class DictionaryValueUserConditionalGroupEF : SoftDeleteEntity
{
	/// Identifier of the dictionary value.
	public Guid DictionaryValueId { get; set; }

	/// Navigation property for the dictionary value.
	public DictionaryValueEF DictionaryValue { get; set; }

	/// <summary>
	/// The identifier of the <see cref="RoleEF"/> that all users in this conditional group must belong to for the dictionary value to be applicable in dropdowns.
	/// </summary>
	public Guid RoleId { get; set; }

	/// Navigation property for the role.
	public RoleEF Role { get; set; }
}
