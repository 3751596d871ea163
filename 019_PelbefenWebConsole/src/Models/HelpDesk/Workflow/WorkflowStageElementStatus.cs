/*
 * Four states of a workflow stage element; Pending is 0, the default.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public enum WorkflowStageElementStatus
    {
        Pending,
        Done,
        Rejected,
        Canceled
    }
}
