/*
 * A tree node for service categories, shaped like issue categories but without masks, relations or
 * an IssueType navigation. It has a translated name, description and full path, an icon, ordering,
 * a system code and soft-delete fields.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Domain.Entities.HelpDdesk;

public class ServiceCategory : TreeStructure<ServiceCategory>, INameable, ICloneable
{
    public string NameOld { get; set; }
    public Translation Name { get; set; }
    public Guid? NameId { get; set; }

    public string DescriptionOld { get; set; }
    public Translation Description { get; set; }
    public Guid? DescriptionId { get; set; }

    public Translation FullPathName { get; set; }

    public Guid? IconFileResourceId { get; set; }
    public string Icon { get; set; }
    public Guid? IssueTypeId { get; set; }
    public int? OrderIndex { get; set; }
    public Guid? SystemCategoryCode { get; set; }
    

    public string ExternalKey { get; set; } 
    public DateTime? RemovedDate { get; private set; }

    public Guid? RemovedById { get; private set; }

    public PersonEF RemovedBy { get; private set; }

    public string GetName(LanguageCode languageCode)
    {
        return Name?.GetText(languageCode) ?? "";
    }

    /// <summary>
    /// Records removal instead of deleting, using local time from DateTime.Now and the remover's
    /// id. The setters are private, so this is the only way to set them.
    /// </summary>
    public void SoftDelete(Guid personId)
    {
        RemovedDate = DateTime.Now;
        RemovedById = personId;
    }

    /// <summary>
    /// Shallow copy: translations and other references are shared with the original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
