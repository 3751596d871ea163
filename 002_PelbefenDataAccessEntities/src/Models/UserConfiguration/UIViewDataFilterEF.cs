using System.ComponentModel.DataAnnotations;
using Pelbefen.DataAccess.Entities.Models.UserSettings;
namespace Pelbefen.DataAccess.Entities.Models.UserConfiguration;

/// Database entity representing a data filter for a specific UI view configuration.
public class UIViewDataFilterEF : BasicEntity
{
	/// Gets or sets the name of the data filter.
	[StringLength(50)]
	public String Key { get; set; }

	/// Operator used in the data filter (e.g., AND, OR).
	[StringLength(4)]
	public String? Operator { get; set; }

	/// LINQ syntax used for filtering data.
	[StringLength(100)]
	public String? Linq { get; set; }

	/// LINQ parameters for the data filter.
	[StringLength(100)]
	public String? LinqParameters { get; set; }

	/// Gets or sets a value indicating whether the data filter is inclusive.
	public Boolean Include { get; set; } = true;

	/// Gets or sets the ID of the UI view configuration this filter belongs to.
	public Guid UIViewDefinitionId { get; set; }

	/// Gets or sets the identifier of the user (or group)—depending on
	/// implementation—that this UI view data filter configuration is exposed to.
	public Guid? UserIdentityId { get; set; }

	/// Gets or sets the navigation property to the UI view definition this filter is applied to.
	public UIViewDefinitionEF UIViewDefinition { get; set; }

	public String? Value { get; set; }
}
