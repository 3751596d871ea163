using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.Translation;

/// <summary>
/// A translation as one row of the list: its texts in language priority order.
/// </summary>
public class TranslationListDto : BaseDto
{
    public Guid Id { get; set; }

    public string Key { get; set; }

    public List<string> Entries { get; set; }
}
