using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.Translation;

/// <summary>
/// The text of one translation in one language.
/// </summary>
public class TranslationEntryDto : BaseDto
{
    public Guid Id { get; set; }

    public string Text { get; set; }

    public LanguageCode LanguageCode { get; set; }

    public Guid TranslationId { get; set; }
}
