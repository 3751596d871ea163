/*
 * Entity for an asset state with a translated name, a color, an optional system code and a
 * disabled flag.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;


namespace Pelbefen.Domain.Entities.CMDB.AssetState;

public class AssetState : BaseModel, INameable
{
    public string NameOld { get; set; }
    public Translation Name { get; set; }
    public Guid? NameId { get; set; }
    public string Color { get; set; }
    public Guid? SystemStateCode { get; set; }
    public bool Disabled { get; set; }

    /// <summary>
    /// Returns null when no Name translation is loaded; otherwise it defers to Translation.GetText.
    /// </summary>
    public string GetName(LanguageCode languageCode)
    {
        return Name?.GetText(languageCode);
    }
}
