/*
 * Switches for the workflow stage transitions panel of an issue details widget; the string
 * constructor reads saved JSON and turns each missing or null switch into false.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Newtonsoft.Json;
using Pelbefen.Shared.Dashboards.Widgets;
using System.ComponentModel.DataAnnotations;

public class WidgetIssueWorkflowStagesViewParametersVM : WidgetIssueDetailsPanelParametersVM
{

    [Display(Name = "Automatically expand tree")]
    public bool? AutomaticallyExpandTree { get; set; }


    [Display(Name = "Show pending actions")]
    public bool? ShowPendingActions { get; set; }


    [Display(Name = "Show canceled actions")]
    public bool? ShowCanceledActions { get; set; }

    public WidgetIssueWorkflowStagesViewParametersVM()
    {
        PanelType = IssuePanelType.WorkflowStageTransitions;
    }

    /// <summary>
    /// Parsing goes through the parameterless constructor, so PanelType stays
    /// WorkflowStageTransitions when the JSON omits it; the string must hold a JSON object.
    /// </summary>
    public WidgetIssueWorkflowStagesViewParametersVM(string _parmas)
    {
        var @params = JsonConvert.DeserializeObject<WidgetIssueWorkflowStagesViewParametersVM>(_parmas);

        PanelType = @params.PanelType;
        AutomaticallyExpandTree = @params.AutomaticallyExpandTree ?? false;
        ShowPendingActions = @params.ShowPendingActions ?? false;
        ShowCanceledActions = @params.ShowCanceledActions ?? false;
    }
}
