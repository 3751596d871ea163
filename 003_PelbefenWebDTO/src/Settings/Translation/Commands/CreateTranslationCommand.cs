/*
 * Create request for a translation key; Entries starts as an empty list rather than null.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Translation.Commands;

public class CreateTranslationCommand : CreateCommand
{
    [Required]
    public string Key { get; set; }

    public bool IsSystem { get; set; }

    public List<TranslationEntryDto> Entries { get; set; } = new();
}
