/*
 * Approval node update: who approves, how CI-based approvals are grouped and counted, optional
 * acceptance and rejection forms, and the rule actions for each outcome.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class UpdateWorkflowNodeApprovalCommand : UpdateWorkflowNodeCommand
{
    public WorkflowNodePersonParametersDto PersonParameters { get; set; }
    public bool AddApprovalsByConfigurationItems { get; set; }
    public bool GroupApprovalOrRejectionForAllCIs { get; set; }
    public bool RequireOnlyOneApprovalOrRejection { get; set; }
    public bool RequireOnlyOnePersonApprovalOrRejectionInWorkflow { get; set; }
    public bool SkipPreviouslyRejectedCIs { get; set; }
    public Guid? AcceptanceFormId { get; set; }
    public Guid? RejectionFormId { get; set; }
    /// <summary>
    /// Neither list is [Required] or initialised, so either may arrive null.
    /// </summary>
    public List<Guid> AcceptanceRuleActionIds { get;set; }
    public List<Guid> RejectionRuleActionIds { get; set; }
}
