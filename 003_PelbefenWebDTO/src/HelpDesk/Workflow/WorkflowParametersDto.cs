using System.Collections.Generic;
using Pelbefen.Shared.Dashboards.Widgets;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

/// <summary>
/// Workflow settings stored as serialized parameters.
/// </summary>
public class WorkflowParametersDto
{
    /// <summary>
    /// The issue widget keys we want to exclude for disabling actions.
    /// </summary>
    public List<IssuePanelType> WidgetsExcludedFromStageActionDisabling { get; set; } = [];
}
