/*
 * Lists the three kinds of workflow stage element, numbered 0 to 2.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public enum WorkflowStageElementType
    {
        Approval,
        Form,
        StageAction
    }
}
