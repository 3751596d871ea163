using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Translation.Commands;

/// <summary>
/// Entries are matched by language: listed languages get their text replaced or added, others stay.
/// </summary>
public class UpdateTranslationCommand : UpdateCommand
{
    [Required]
    public string Key { get; set; }

    public bool IsSystem { get; set; }

    public List<TranslationEntryDto> Entries { get; set; }
}
