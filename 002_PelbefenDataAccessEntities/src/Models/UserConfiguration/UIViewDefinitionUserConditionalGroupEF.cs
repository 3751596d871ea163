using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.DataAccess.Entities.Models.UserSettings;

namespace Pelbefen.DataAccess.Entities.Models.UserConfiguration;

/// Database entity representing the relationship between a UI view definition and a permission group.
/// This allows UI views to be conditionally shown based on user permissions and roles.
public class UIViewDefinitionUserConditionalGroupEF : SoftDeleteEntity
{
	/// Indicates whether this user conditional group link is the default configuration for the UI view.
	public Boolean IsDefault { get; set; }

	/// Indicates whether this user conditional group link is selected for the UI view.
	public Boolean IsSelected { get; set; }

	/// Identifier of the UI view definition to which this linkage applies.
	public Guid UIViewDefinitionId { get; set; }

	/// Navigation property to the associated UIViewDefinition.
	public UIViewDefinitionEF UIViewDefinition { get; set; }

	/// <summary>
	/// The identifier of the <see cref="UserConditionalGroupEF"/> whose users the UI view applies to.
	/// </summary>
	public Guid UserConditionalGroupId { get; set; }

	/// Navigation property to the associated UserConditionalGroupEF.
	public UserConditionalGroupEF UserConditionalGroup { get; set; }
}
