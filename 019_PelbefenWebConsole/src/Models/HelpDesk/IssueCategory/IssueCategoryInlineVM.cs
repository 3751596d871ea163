/*
 * Row model for the issue category grid, filled from IssueCategoryInlineDto. The constructor
 * copies the scalar fields one to one and rebuilds the tag entries as TagInlineVM objects. From
 * the issue type it keeps only the id and translated name.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.Tag;
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;

public class IssueCategoryInlineVM
{

    public Guid Id { get; set; }

    public Guid? ParentId { get; set; }

    [Display(Name = "Name")]
    public string NameTranslated { get; set; }

    [Display(Name = "Description")]
    public string DescriptionTranslated { get; set; }

    [Display(Name = "Order index")]
    public int? OrderIndex { get; set; }

    [Display(Name = "Link")]
    public string? RedirectLinkURL { get; set; }

    [Display(Name = "Ticket number mask")]
    public string IssueNumberMask { get; set; }

    [Display(Name = "Issue change number mask")]
    public string IssueChangeNumberMask { get; set; }

    public string? Icon { get; set; }

    public Guid? IconId { get; set; }

    [Display(Name = "Tags")]
    public List<TagInlineVM>? Tags { get; set; }

    public IssueTypeVM? IssueType { get; set; }

    /// <summary>
    /// Leaves every property at its default, so Tags and IssueType stay null.
    /// </summary>
    public IssueCategoryInlineVM()
    {

    }

    public IssueCategoryInlineVM(IssueCategoryInlineDto dto)
    {
        Id                    = dto.Id;
        ParentId              = dto.ParentId;
        Icon                  = dto.Icon;
        IconId                = dto.IconId;
        NameTranslated        = dto.NameTranslated;
        DescriptionTranslated = dto.DescriptionTranslated;
        OrderIndex            = dto.OrderIndex;
        RedirectLinkURL       = dto.RedirectLinkURL;
        IssueNumberMask       = dto.IssueNumberMask;
        IssueChangeNumberMask = dto.IssueChangeNumberMask;
        // A null tag list stays null rather than becoming empty, so readers must handle both an
        // empty and a null list.
        Tags = dto.Tags?.ConvertAll(x => new TagInlineVM
        {
            Tag = x.Tag,
            TagId = x.TagId,
            Color = x.Color,
        }).ToList();
        // Only Id and NameTranslated of the issue type are copied; the other IssueTypeVM members
        // keep their defaults, and a null issue type stays null.
        IssueType = dto.IssueType == null ? null : new IssueTypeVM
        {
            Id                         = dto.IssueType.Id,
            NameTranslated             = dto.IssueType.NameTranslated,
        };
    }

}
