/*
 * Turns one issue approval record from its transfer object into a grid row. The constructor copies
 * the scalar fields and converts the approval's own dates to local time. It also wraps each asset
 * and configuration item in its list view model. The grid then reads the Formatted properties: one
 * turns the nullable result into an integer code, and two turn the lists into comma-joined text
 * for hidden columns.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueApproval;

public class IssueApprovalGridInlineVM
{

    public IssueApprovalGridInlineVM(IssueApprovalGridInlineDto dto)
    {

        Id = dto.Id;
        ApprovalResult = dto.ApprovalResult;
        // Only the approval's own dates go through ToLocalTime; the issue dates below are copied
        // as received. ToLocalTime treats a DateTime whose Kind is Unspecified as UTC.
        ApprovedOrRejectedDate = dto.ApprovedOrRejectedDate?.ToLocalTime();
        CreatedDate = dto.CreatedDate.ToLocalTime();
        ApprovalById = dto.ApprovalById;
        ApprovalByFullName = dto.ApprovalByFullName;
        IssueId = dto.IssueId;
        IssueNumber = dto.IssueNumber;
        IssueSubject = dto.IssueSubject;
        IssueCreatedDate = dto.IssueCreatedDate;
        IssueClosedDate = dto.IssueClosedDate;
        IssueReporterId = dto.IssueReporterId;
        IssueReporterFullName = dto.IssueReporterFullName;
        IssueAuthorId = dto.IssueAuthorId;
        IssueAuthorFullName = dto.IssueAuthorFullName;
        ApprovalAssets = new List<AssetListVM>();
        // A null list on the transfer object is treated as empty, so both lists are non-null once
        // construction finishes, even when the source had none.
        foreach (AssetListDto aux in dto.ApprovalAssets ?? new List<AssetListDto>())
        {
            ApprovalAssets.Add(new AssetListVM(aux));
        }
        ApprovalConfigurationItems = new List<ConfigurationItemListVM>();
        foreach (ConfigurationItemListDto dto2 in dto.ApprovalConfigurationItems ?? new List<ConfigurationItemListDto>())
        {
            ApprovalConfigurationItems.Add(new ConfigurationItemListVM(dto2));
        }
    }

    public Guid Id { get; set; }

    [Display(Name = "Approval result")]
    public bool? ApprovalResult { get; set; }

    [Display(Name = "Approval result")]
    public int? ApprovalResultFormatted { get => ApprovalResult.HasValue ? Convert.ToInt32(ApprovalResult.Value) : -1; }

    [Display(Name = "Approved or rejected date")]
    public DateTime? ApprovedOrRejectedDate { get; set; }

    [Display(Name = "Created date")]
    public DateTime CreatedDate { get; set; }

    public Guid ApprovalById { get; set; }

    [Display(Name = "Approval by")]
    public string ApprovalByFullName { get; set; }

    public Guid? IssueId { get; set; }

    [Display(Name = "Issue number")]
    public string IssueNumber { get; set; }

    [Display(Name = "Issue subject")]
    public string IssueSubject { get; set; }

    [Display(Name = "Issue created date")]
    public DateTime? IssueCreatedDate { get; set; }

    [Display(Name = "Issue closed date")]
    public DateTime? IssueClosedDate { get; set; }

    public Guid? IssueReporterId { get; set; }

    [Display(Name = "Issue reporter")]
    public string IssueReporterFullName { get; set; }

    public Guid? IssueAuthorId { get; set; }

    [Display(Name = "Issue author")]
    public string IssueAuthorFullName { get; set; }

    public List<AssetListVM> ApprovalAssets { get; set; }

    public List<ConfigurationItemListVM> ApprovalConfigurationItems { get; set; }

    [Display(Name = "Assets")]
    public string? ApprovalAssetsFormatted => string.Join(",", ApprovalAssets.Select(x => x.DisplayName));

    [Display(Name = "Configuration items")]
    public string? ApprovalConfigurationItemsFormatted => string.Join(",", ApprovalConfigurationItems.Select(x => x.DisplayValue));
}
