/*
 * Holds panel types excluded from stage-action disabling; the list is null until set.
 */
using Pelbefen.Shared.Dashboards.Widgets;

namespace Pelbefen.Shared.Workflow;

using System.Collections.Generic;

public class WorkflowParameters
{
    public List<IssuePanelType> WidgetsExcludedFromStageActionDisabling { get; set; }
}
