/*
 * Command to create an approval node: it adds to the common node fields the people to ask,
 * switches for how approvals by configuration items are grouped and counted, optional acceptance
 * and rejection forms, and rule action ids for each outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class CreateWorkflowNodeApprovalCommand : CreateWorkflowNodeCommand
{
    /// <summary>
    /// Who to send the form to.
    /// </summary>
    public WorkflowNodePersonParametersDto PersonParameters { get; set; }
    public bool AddApprovalsByConfigurationItems { get; set; }
    public bool GroupApprovalOrRejectionForAllCIs { get; set; }
    public bool RequireOnlyOneApprovalOrRejection { get; set; }
    public bool RequireOnlyOnePersonApprovalOrRejectionInWorkflow { get; set; }
    public bool SkipPreviouslyRejectedCIs { get; set; }
    /// <summary>
    /// Both form ids are nullable, so null means that outcome has no form.
    /// </summary>
    public Guid? AcceptanceFormId { get; set; }
    public Guid? RejectionFormId { get; set; }
    /// <summary>
    /// No initializer, so these lists stay null unless the sender fills them.
    /// </summary>
    public List<Guid> AcceptanceRuleActionIds { get; set; }
    public List<Guid> RejectionRuleActionIds { get; set; }
}
