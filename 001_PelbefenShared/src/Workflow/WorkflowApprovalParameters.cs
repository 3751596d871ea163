namespace Pelbefen.Shared.Workflow;

using System;
using System.Collections.Generic;

/// <summary>
/// Approval node settings, added on top of the recipient selection inherited from the base class.
/// </summary>
public class WorkflowApprovalParameters : WorkflowNodePersonParameters
{
    public bool AddApprovalsByConfigurationItems { get; set; }

    /// <summary>
    /// Rejection and approval for all selecked CIs according to AddApprovalsByConfigurationItems parameter.
    /// </summary>
    /// <remarks>
    /// Used for approval/rejection node type only.
    /// </remarks>
    public bool GroupApprovalOrRejectionForAllCIs { get; set; }

    public bool RequireOnlyOneApprovalOrRejection { get; set; }

    public bool RequireOnlyOnePersonApprovalOrRejectionInWorkflow { get; set; }
        
    public bool SkipPreviouslyRejectedCIs { get; set; }
    
    /// <summary>
    /// A null form id means no form is shown for that outcome.
    /// </summary>
    public Guid? AcceptanceFormId { get; set; }

    public Guid? RejectionFormId { get; set; }

    /// <summary>
    /// Rule action ids run on approval, and on rejection in the list below. These lists may be
    /// null.
    /// </summary>
    public List<Guid> AcceptanceRuleActionIds { get; set; }

    public List<Guid> RejectionRuleActionIds { get; set; }
}
