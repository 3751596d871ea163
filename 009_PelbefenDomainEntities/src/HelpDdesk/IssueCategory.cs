/*
 * A tree node for issue categories with a translated name, description and full path, plus an
 * icon, an issue type link, number masks, ordering, soft-delete fields and relations. CreateSystem
 * builds a system category with its translations.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Domain.Entities.HelpDdesk;

public class IssueCategory : TreeStructure<IssueCategory>, INameable, ICloneable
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

    public IssueType IssueType { get; set; }

    public string IssueNumberMask { get; set; }

    public string IssueChangeNumberMask { get; set; }

    public int? OrderIndex { get; set; }

    public Guid? SystemCategoryCode { get; set; }


    public string ExternalKey { get; set; } 
    /// <summary>
    /// Set only through SoftDelete, because the setter is private.
    /// </summary>
    public DateTime? RemovedDate { get; private set; }

    public Guid? RemovedById { get; private set; }

    public PersonEF RemovedBy { get; private set; }

    public string RedirectLinkURL { get; set; }

    public Guid? AnnouncementId { get; set; }

    public string GetName(LanguageCode languageCode)
    {
        return Name?.GetText(languageCode) ?? "";
    }

    /// <summary>
    /// Marks the category as removed instead of deleting it. It stamps the local time from
    /// DateTime.Now and the acting person's id, and a second call overwrites both.
    /// </summary>
    public void SoftDelete(Guid personId)
    {
        RemovedDate = DateTime.Now;
        RemovedById = personId;
    }

    /// <summary>
    /// MemberwiseClone gives a shallow copy. Translations, Relations and other references are
    /// shared with the original, so changing a shared list or translation affects both.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }

    /// <summary>
    /// Id is set first because each translation key embeds it, e.g.
    /// "IssueCategory_&lt;id&gt;_Name". A null name or description leaves that translation unset,
    /// and only the EN, PL, DE and ES texts are passed on.
    /// </summary>
    public static IssueCategory CreateSystem(Guid dralaDexId, string? icon, Guid issueTypeId, GeneralTraslationEntry name, GeneralTraslationEntry description, int orderIndex, Guid? parentId, Guid? code = null)
    {
       
        IssueCategory issueType = new IssueCategory
        {
            Id = Guid.NewGuid(),
            DralaDexId = dralaDexId,
            Icon = icon,
            IssueTypeId = issueTypeId
        };
        
        if (name != null)
        {
            issueType.Name = Translation.CreateSystem(
                "IssueCategory_" + issueType.Id + "_Name",
                name.EN,
                name.PL,
                name.DE,
                name.ES
            );
        }

        if (description != null)
        {
            issueType.Description = Translation.CreateSystem(
                "IssueCategory_" + issueType.Id + "_Description",
                description.EN,
                description.PL,
                description.DE,
                description.ES
            );
        }

        
        issueType.ParentId = parentId;
        issueType.OrderIndex = orderIndex;
        issueType.SystemCategoryCode = code;


        return issueType;
    }

    public List<IssueCategoryRelationDO> Relations { get; set; } = new List<IssueCategoryRelationDO>();


    public record GeneralTraslationEntry(
       string EN,
       string PL,
       string DE,
       string ES
    );
}
