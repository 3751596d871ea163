/*
 * An issue urgency level with a translated name, an optional weight and a color. GetName falls
 * back to an empty string, and Clone is shallow.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Domain.Entities.HelpDdesk;

public class IssueUrgency : BaseModel, INameable, ICloneable
{
    public string NameOld { get; set; }
    public Translation Name { get; set; }
    public Guid? NameId { get; set; }
    public int? Weight { get; set; }
    public string Color { get; set; }

    public string GetName(LanguageCode languageCode)
    {
        return Name?.GetText(languageCode) ?? "";
    }

    public object Clone()
    {
        return MemberwiseClone();
    }
}
