using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

/// <summary>
/// Menu entry for a pending stage action on an issue; Id is the issue-level action and ActionId the
/// workflow definition.
/// </summary>
public class IssueWorkflowStageActionMenuItemDataDto : Common.BaseDto
{
    /// <summary>
    /// <seealso cref="Pelbefen.Model.HelpDesk.Workflow.IssueWorkflowStageAction.Id"/>
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// <seealso cref="Pelbefen.Model.HelpDesk.Workflow.WorkflowStageAction.Id"/>
    /// </summary>
    public Guid ActionId { get; set; }

    public string Name { get; set; }
    /// <summary>
    /// Order of the entry within the menu.
    /// </summary>
    public int OrderIndex { get; set; }

    /// <summary>
    /// Indicator that action can be executed for closed tickets.
    /// </summary>
    public bool AvailableForClosedTicket { get; set; }
}
