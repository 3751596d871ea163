/*
 * Holds what a workflow path view needs: a grid report of start conditions, plus the workflow's
 * id, name and layout string.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowPathVM
    {
        public IGridReport StartConditionsGrid { get; set; }

        public Guid WorkflowId { get; set; }
        public string WorkflowName { get; set; }
        public string WorkflowLayout { get; set; }
    }
}
