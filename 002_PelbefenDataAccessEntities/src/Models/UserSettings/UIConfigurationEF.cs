using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.UserSettings;

/// Database entity for user-specific UI view configurations such as sorting, visibility, and width.
public class UIConfigurationEF : SoftDeleteEntity
{
	public Boolean? Dynamic { get; set; }

	public Boolean Filter { get; set; }

	public Boolean Group { get; set; }
	public Int32? Height { get; set; }

	public Boolean? Sticky { get; set; }

	public Boolean Sort { get; set; }

	public Boolean? Virtual { get; set; }

	public Int32? Width { get; set; }
	public Int32 Index { get; set; }
	public Boolean Hidden { get; set; }

	[StringLength(100)] // the report grids' keys, "ReportGridIssues" and the report id, take 52
	public String Key { get; set; }  // Name of the UI configuration

	/// <summary>
	/// The text is capped at 5000 characters, and the attribute ties its content to
	/// FluentGridLocalizationSettings.
	/// </summary>
	[NestedTextFieldSet<FluentGridLocalizationSettings>]
	[StringLength(5000)]
	public String? LocalizationSettings { get; set; }

	/// <summary>
	/// Neither id has a navigation property on either side, so EF Core infers no foreign key for
	/// them by convention.
	/// </summary>
	public Guid? UIViewDefinitionId { get; set; }
	public Guid? UserIdentityId { get; set; }

	public String? Value { get; set; }
}
