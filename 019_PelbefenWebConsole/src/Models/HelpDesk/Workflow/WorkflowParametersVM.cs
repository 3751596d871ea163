/*
 * Form model for workflow parameters: the list of issue panel types excluded from stage action
 * disabling. The list is copied from a WorkflowParameters object and written back into a DTO.
 */
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowParametersVM
    {
        [Display(Name = "Widgets excluded from stage action disabling")]
        public List<IssuePanelType> WidgetsExcludedFromStageActionDisabling { get; set; }

        /// <summary>
        /// Leaves the excluded-widget list null until it is set.
        /// </summary>
        public WorkflowParametersVM()
        {

        }

        public WorkflowParametersVM(WorkflowParameters p)
        {
            // Assigns the same list instance, so changes made through either object show in the
            // other.
            WidgetsExcludedFromStageActionDisabling = p.WidgetsExcludedFromStageActionDisabling;
        }

        public WorkflowParametersDto GetDto()
        {
            return new WorkflowParametersDto
            {
                WidgetsExcludedFromStageActionDisabling = WidgetsExcludedFromStageActionDisabling,
            };
        }
    }
}
