/*
 * Flattened approval row for a grid. Instead of nested PersonDto and IssueDto objects, it copies
 * the approver's full name and the issue's number, subject, dates, reporter and author into plain
 * fields, and lists the related assets and configuration items.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class IssueApprovalGridInlineDto : Common.BaseDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Null when no approve or reject result is set; ApprovedOrRejectedDate is nullable alongside
    /// it.
    /// </summary>
    public bool? ApprovalResult { get; set; }
    public DateTime? ApprovedOrRejectedDate { get; set; }
    public DateTime CreatedDate { get; set; }
    public Guid ApprovalById { get; set; }
    public string ApprovalByFullName { get; set; }
    public Guid? IssueId { get; set; }
    public string IssueNumber { get; set; }
    public string IssueSubject { get; set; }
    public DateTime? IssueCreatedDate { get; set; }
    public DateTime? IssueClosedDate { get; set; }

    public Guid? IssueReporterId { get; set; }
    public string IssueReporterFullName { get; set; }

    public Guid? IssueAuthorId { get; set; }
    public string IssueAuthorFullName { get; set; }

    /// <summary>
    /// No initializer, so these lists may be null rather than empty.
    /// </summary>
    public List<AssetListDto> ApprovalAssets { get; set; }
    public List<ConfigurationItemListDto> ApprovalConfigurationItems { get; set; }
}
