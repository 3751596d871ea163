/*
 * Holds one row of an inline approval grid: the optional ids that link it to an issue approval, a
 * workflow approval, an approver, a user group or a CI, along with its order level, its
 * approve-or-reject setting and a list of attached CI entries.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;
public class IssueApprovalGridInlineDto
{
    public string Id { get; set; }  // For Grid item not for undelying data model
    public Guid? IssueApprovalId { get; set; }
    public Guid? WorkflowApprovalId { get; set; }
    public Guid? ApprovalById { get; set; }
    public Guid? ApproverUserGroupId { get; set; }
    public Guid? ApproverCIId { get; set; }
    public double ApprovalOrderLevel { get; set; }
    public ApproveOrRejectSetting? ApproveOrRejectSetting { get; set; }
    public IssueApproval? IssueApproval { get; set; }
    public List<IssueApprovalCIDto>? IssueApprovalCIList { get; set; }
}

/// <summary>
/// Describes one CI by its id, together with the type and name of its source.
/// </summary>
public class IssueApprovalCIDto
{
    public Guid CIId { get; set; }
    public string SourceType { get; set; }
    public string SourceName { get; set; }
}
