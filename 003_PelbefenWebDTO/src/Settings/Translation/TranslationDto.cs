using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.Translation;

/// <summary>
/// A translation key with one text per language.
/// </summary>
public class TranslationDto : BaseDto
{
    public Guid Id { get; set; }

    public string Key { get; set; }

    public bool IsSystem { get; set; }

    public List<TranslationEntryDto> Entries { get; set; } = new();

    /// <summary>
    /// Text for the language, or null when that language has no entry.
    /// </summary>
    public string? GetText(LanguageCode languageCode)
    {
        return Entries?.FirstOrDefault(x => x.LanguageCode == languageCode)?.Text;
    }

    /// <summary>
    /// Text for the language; when it is empty, the English text, then the first non-empty text,
    /// then defaultValue.
    /// </summary>
    public string? GetTextOrDefault(LanguageCode languageCode, string? defaultValue = null)
    {
        var text = GetText(languageCode);
        if (!string.IsNullOrEmpty(text))
            return text;

        text = GetText(LanguageCode.EN_US);
        if (!string.IsNullOrEmpty(text))
            return text;

        return Entries?.FirstOrDefault(x => !string.IsNullOrEmpty(x.Text))?.Text ?? defaultValue;
    }
}
