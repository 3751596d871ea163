using System.ComponentModel.DataAnnotations;
namespace Pelbefen.DataAccess.Entities.Models.UserConfiguration;

/// Database entity representing a UI view definition used to configure user-specific UI components.
public class UIViewDefinitionEF : SoftDeleteEntity
{
	/// Gets or sets the short name of the UI view.
	[StringLength(50)]
	public String Name { get; set; }

	/// <summary>
	/// Gets or sets the display title of the UI view.
	/// </summary>
	[StringLength(255)]
	public String Title { get; set; }

	/// Gets or sets the description of the UI view.
	[StringLength(255)]
	public String? Description { get; set; }

	/// Gets or sets the data filters defined for this UI view.
	public ICollection<UIViewDataFilterEF> UIViewDataFilters { get; set; } = new HashSet<UIViewDataFilterEF>();
}
