/*
 * One approval request on an issue, with the approver, its created, decided and canceled dates,
 * and links to the issue and the workflow stage, each given as an id plus a nested DTO.
 */
using System;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class IssueApprovalDto : Common.BaseDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Null when no result is set; otherwise true or false.
    /// </summary>
    public bool? ApprovalResult { get; set; }
    public DateTime? ApprovedOrRejectedDate { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? CanceledDate { get; set; }
    public Guid ApprovalById { get; set; }
    public PersonDto ApprovalBy { get; set; }
    public Guid? IssueId { get; set; }
    public IssueDto Issue { get; set; }
    public Guid? WorkflowStageId { get; set; }
    public WorkflowStageDto WorkflowStage { get; set; }

    /// <summary>
    /// Plain strings here, whereas IssueApprovalGridInlineDto holds approval assets and
    /// configuration items as typed lists.
    /// </summary>
    public string ConfigurationItems { get; set; }
    public string Assets { get; set; }
}
