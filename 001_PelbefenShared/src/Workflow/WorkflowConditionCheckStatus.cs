/*
 * Lists the two states of a workflow condition check: 0 while checking, 1 once checked.
 */
namespace Pelbefen.Shared.Workflow
{
    public enum WorkflowConditionCheckStatus
    {
        InChecking,
        Checked,
    }
}
