using System.ComponentModel.DataAnnotations;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
namespace Pelbefen.DataAccess.Entities.Models.UserSettings;

/// Database entity representing a UI view definition used to configure user-specific UI components.
public class UIViewDefinitionEF : SoftDeleteEntity
{
	/// Short name of the UI view.
	[StringLength(50)]
	public String Name { get; set; }

	/// UI URI for adding new items to the view.
	[StringLength(50)]
	public String? UIAddNew { get; set; }

	/// UI URI for viewing additional details.
	[StringLength(50)]
	public String? UIDetails { get; set; }

	/// UI URI for editing existing items.
	[StringLength(50)]
	public String? UIEdit { get; set; }

	/// Description of the UI view.
	[StringLength(255)]
	public String? Description { get; set; }

	/// LINQ expression for default filtering in view.
	[StringLength(255)]
	public String? DefaultFilter { get; set; }

	/// External LINQ expression for default filtering in view.
	[StringLength(255)]
	public String? ExternalDefaultFilter { get; set; }

	/// Parameters used by the LINQ filter expressions.
	[StringLength(255)]
	public String? LinqParameters { get; set; }

	public String? ViewCode { get; set; }

	public Guid? DefaultCode { get; set; }

	public Guid? UserIdentityId { get; set; }

	public Boolean IsPredefined { get; set; }

	public Boolean IsUser { get; set; }

	public Boolean IsAgent { get; set; }

	public PaginationMode PaginationMode { get; set; }

	public ICollection<UIViewDataFilterEF> UIViewDataFilters { get; set; } = new HashSet<UIViewDataFilterEF>();

	public UIViewType ViewType { get; set; }

	public Boolean IsDefault { get; set; }

	public Boolean IsUserDefined { get; set; }

	public ICollection<UIConfigurationEF> UIConfigurations { get; set; } = new HashSet<UIConfigurationEF>();

	public ICollection<UIViewDefinitionUserConditionalGroupEF> ViewDefinitionUserConditionalGroups { get; set; } = new HashSet<UIViewDefinitionUserConditionalGroupEF>();
}
