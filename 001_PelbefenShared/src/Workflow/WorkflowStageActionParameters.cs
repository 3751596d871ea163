namespace Pelbefen.Shared.Workflow;

using System;

/// <summary>
/// Settings for a stage action button, added on top of recipient selection.
/// </summary>
public class WorkflowStageActionParameters : WorkflowNodePersonParameters
{
    public Guid? FormId { get; set; }
    
    /// <summary>
    /// EIssueOperationType (OpenNewTicket = 0, CloneRelated = 1, CloneUnrelated = 2, EditAndCloseDisabled = 3, KnowledgeBase = 4,
    /// Redirect = 5)
    /// </summary>
    public int? IssueAction { get; set; }

    /// <summary>
    /// When false, the action is not offered on a closed ticket.
    /// </summary>
    public bool AvailableForClosedTicket { get; set; }
}
