using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models.Translations;

/// <summary>
/// Represents a multilingual entry used by the data access layer for system UI data.
/// </summary>
/// <remarks>
/// This entity is a data-access model only. It should stay focused on persistence concerns and
/// identifier resolution. It intentionally does not choose UI labels directly. Instead, services,
/// Blazor components, and other framework-level consumers should resolve <see cref="Text"/> through
/// the localization pipeline that matches the current language context.
/// </remarks>
public class TranslationEntryEF : SoftDeleteEntity
{
	/// <summary>
	/// Gets or sets the display label associated with the translation entry.
	/// </summary>
	/// <remarks>
	/// This property is <c>required</c> and should contain the UI-facing translation value
	/// for the entry's current language context, for example a navigation menu label or a
	/// system UI element title.
	/// </remarks>
	public required String Text { get; set; }

	/// <summary>
	/// Gets or sets the ISO 639-1 code of the translation language.
	/// </summary>
	/// <remarks>
	/// This property is <c>required</c> and identifies the language represented by <see cref="Text"/>.
	/// </remarks>
	public required LanguageCode LanguageCode { get; set; }

	/// <summary>
	/// Gets or sets the resolution mode used for XHTML-based model properties related to this entry.
	/// </summary>
	/// <remarks>
	/// This property controls how enum-backed model members are resolved for XHTML fragment generation.
	/// </remarks>
	public XhtmlIdentifierResolutionSetting XhtmlIdentifierResolutionSetting { get; set; }

	/// <summary>
	/// Gets or sets the parent translation entry.
	/// </summary>
	/// <remarks>
	/// This navigation property keeps each entry associated with its owning translation aggregate.
	/// </remarks>
	public TranslationEF Translation { get; set; } = null!;

	/// <summary>
	/// Foreign key of <see cref="Translation"/>.
	/// </summary>
	public Guid TranslationId { get; set; }
}
