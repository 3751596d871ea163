/*
 * An issue type with a translated name, number masks, an icon, a last auto-number counter, order,
 * its status links and an external key. It counts as a system object whenever SystemTypeCode is
 * set.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Domain.Entities.HelpDdesk;

public class IssueType : BaseModel, INameable, ICloneable, ISystemObject
{
    public string NameOld { get; set; }
    public Translation Name { get; set; }
    public Guid? NameId { get; set; }
    public string Mask { get; set; }
    public string ChangeMask { get; set; }
    public string Icon { get; set; }
    public int LastAutoNumber { get; set; }
    public Guid? SystemTypeCode { get; set; }
    public int OrderIndex { get; set; }
    /// <summary>
    /// Any type carrying a SystemTypeCode counts as system, and clearing the code makes it
    /// non-system.
    /// </summary>
    public bool IsSystemObject => SystemTypeCode != null;

    public List<IssueTypeStatus> IssueTypeStatus { get; set; }

    public string GetName(LanguageCode languageCode)
    {
        return Name?.GetText(languageCode) ?? "";
    }

    public object Clone()
    {
        return MemberwiseClone();
    }

    public string ExternalKey { get; set; } 
}
