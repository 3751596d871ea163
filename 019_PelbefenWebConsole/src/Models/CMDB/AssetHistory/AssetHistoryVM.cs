/*
 * Represents one recorded change to an asset attribute, with derived values for display. Which of
 * CreatedById, RemovedById and ModifiedById is set decides the change type, the date and the
 * author, checked in that order. Title and Subtitle come from the attached attribute definition,
 * and Change formats the old and new text.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.UserIdentity;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueTemplate;
using System.ComponentModel.DataAnnotations;
using System;
using Pelbefen.Web.DTO.CMDB.AssetHistory;

namespace Pelbefen.Web.Console.Models.CMDB.AssetHistory;

public class AssetHistoryVM
{
    public Guid Id { get; set; }
    public Guid AssetId { get; set; }
    public Guid? AttributeDefinitionId { get; set; }

    [Display(Name = "Old value")]
    public string? OldValueText { get; set; }

    [Display(Name = "New value")]
    public string? NewValueText { get; set; }
    public Guid? OldValueId { get; set; }
    public Guid? NewValueId { get; set; }

    [Display(Name = "Created date")]
    public DateTime? CreatedDate { get; set; }

    [Display(Name = "Removed date")]
    public DateTime? RemovedDate { get; set; }

    [Display(Name = "Modified date")]
    public DateTime? ModifiedAt { get; set; }

    [Display(Name = "Date")]
    public DateTime Date => CreatedById != null
        ? CreatedDate.GetValueOrDefault()
        : RemovedById != null
            ? RemovedDate.GetValueOrDefault()
            : ModifiedById != null
                ? ModifiedAt.GetValueOrDefault()
                : DateTime.MinValue;

    [Display(Name = "Label")]
    public string Title => this.AttributeDefinition.LabelTranslated;

    [Display(Name = "Attribute name")]
    public string Subtitle => this.AttributeDefinition.Name;

    /// <summary>
    /// Example: old "A", new "B" and no RemovedById give "A =&gt; B"; with RemovedById set the
    /// result is "A"; a blank old text gives just the new text.
    /// </summary>
    public string Change => 
       !string.IsNullOrWhiteSpace(this.OldValueText) 
            ? !this.RemovedById.HasValue
                 ? $"{OldValueText} => {NewValueText}"
                 : $"{OldValueText}"
            : $"{NewValueText}";

    [Display(Name = "Author")]
    public string Author => $"@{(CreatedBy ?? RemovedBy ?? ModifiedBy)?.PersonFullName}";


    public Guid? CreatedById { get; set; }
    public Guid? RemovedById { get; set; }
    public Guid? ModifiedById { get; set; }

    public AttributeDefinitionVM? AttributeDefinition { get; set; }
    public UserIdentityVM? CreatedBy { get; set; }
    public UserIdentityVM? RemovedBy { get; set; }
    public UserIdentityVM? ModifiedBy { get; set; }

    /// <summary>
    /// Same order as Date, so a row with none of the three ids counts as Create.
    /// </summary>
    public AttributeChangeType Type => this.CreatedById != null
        ? AttributeChangeType.Create
        : this.RemovedById != null
            ? AttributeChangeType.Delete
            : this.ModifiedById != null
                ? AttributeChangeType.Update
                : AttributeChangeType.Create;

    public AssetHistoryVM()
    {
    }
}
