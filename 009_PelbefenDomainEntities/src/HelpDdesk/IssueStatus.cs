/*
 * An issue status with a translated name, a color, closing and comment-availability flags, an
 * optional system code, order and external key/name.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Domain.Entities.HelpDdesk;

public class IssueStatus : BaseModel, INameable, ICloneable
{
    public string NameOld { get; set; }
    public Translation Name { get; set; }
    public Guid? NameId { get; set; }
    public string Color { get; set; }
    public bool IsClosing { get; set; }

    public bool AvailableForComment { get; set; }

    public Guid? SystemStatusCode { get; set; }

    public int? OrderIndex { get; set; }

    public string ExternalKey { get; set; } 
    public string ExternalName { get; set; }

    /// <summary>
    /// Returns an empty string when Name isn't loaded or GetText yields null.
    /// </summary>
    public string GetName(LanguageCode languageCode)
    {
        return Name?.GetText(languageCode) ?? "";
    }

    /// <summary>
    /// Shallow copy; Name is shared with the original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
