using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

/// <summary>
/// Definition of an action in a workflow stage. Automatic actions are not meant for manual menus.
/// </summary>
public class WorkflowStageActionDto : Common.BaseDto
{
    public Guid Id { get; set; }
    public int OrderIndex { get; set; }
    public string Name { get; set; }
    public string FullName { get; set; }
    public string NameWithStage { get; set; }
    public bool IsAutomatic { get; set; }
    /// <summary>
    /// <seealso cref="WorkflowStageActionRunInPreviousStagesMode.OnlyForAgents"/>
    /// </summary>
    public bool OnlyForAgent { get; set; }
    /// <summary>
    /// Action settings as a serialized string.
    /// </summary>
    public string Parameters { get; set; }

    /// <summary>
    /// Indicator that action can be executed for closed tickets.
    /// </summary>
    public bool AvailableForClosedTicket { get; set; }
}
