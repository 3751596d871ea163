
namespace Pelbefen.DataAccess.Entities.Models.Translations;

/// <summary>
/// Represents the parent translation record for a localized system UI entity.
/// </summary>
/// <remarks>
/// This entity acts as the aggregate root for one translation subject, such as a page, layout,
/// partial, navigation menu, template, or shared UI element. Its child entries store the
/// language-specific variants used by the data access layer.
///
/// The intended flow is that UI code renders based on the current language context, not on the
/// parent entity directly. Framework consumers should use the localization service/helper to
/// obtain the current translation <see cref="Type"/>, <see cref="TemplateIdentifier"/>, and
/// <see cref="PlaceholderSupport"/>, then resolve the matching entry by <see cref="TranslationEntryEF.LanguageCode"/>
/// and check the matching entry's <see cref="TranslationEntryEF.XhtmlIdentifierResolutionSetting"/>
/// when resolving enum-backed XHTML values.
/// </remarks>
public class TranslationEF : SoftDeleteEntity
{
	/// <summary>
	/// Gets or sets the template identifier associated with the translation.
	/// </summary>
	/// <remarks>
	/// This property is <c>required</c> and groups a translated presentation together with one
	/// or more language-specific entries. Together with <see cref="Type"/>, it should uniquely
	/// identify the underlying presentation template for the UI subject.
	/// </remarks>
	public required Guid TemplateIdentifier { get; set; }

	/// <summary>
	/// Gets or sets the translation type for this parent record.
	/// </summary>
	/// <remarks>
	/// This property describes the kind of UI-facing presentation subject the translation belongs to,
	/// for example <see cref="TranslationType.View"/>, <see cref="TranslationType.Layout"/>,
	/// <see cref="TranslationType.NavigationMenu"/>, or <see cref="TranslationType.UiElement"/>.
	///
	/// Consumers should treat this as supporting context for the resolved child entry selected by the
	/// current language context rather than as a direct replacement for language-sensitive translations.
	/// </remarks>
	public required TranslationType Type { get; set; }

	/// <summary>
	/// Gets or sets the placeholder generation mode for XHTML-based model properties related to this translation.
	/// </summary>
	/// <remarks>
	/// This property is <c>required</c> and controls how enum-backed model members are resolved when generating placeholder tokens.
	/// </remarks>
	public required UiPlaceholderSupport PlaceholderSupport { get; set; }

	/// <summary>
	/// Gets or sets the collection of language-specific translation entries that belong to this translation.
	/// </summary>
	/// <remarks>
	/// This navigation property acts as the parent side of the translation graph.
	/// Consumers should use it to discover the available localized variants for the current UI subject,
	/// choose the entry that matches the active language context, and then inspect that entry's
	/// <see cref="TranslationEntryEF.XhtmlIdentifierResolutionSetting"/>.
	/// </remarks>
	public ICollection<TranslationEntryEF> Entries { get; set; } = null!;

	public String Key { get; set; }

	public Boolean IsSystem { get; set; }
}
