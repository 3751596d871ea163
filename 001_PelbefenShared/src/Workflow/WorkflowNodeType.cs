/*
 * Lists workflow node kinds. GridVisual is -1 and the others are 0 to 5.
 */
namespace Pelbefen.Shared.Workflow
{
    public enum WorkflowNodeType
    {
        GridVisual = -1,
        Stage = 0,
        StageAction = 1,
        RuleAction = 2,
        Approval = 3,
        Condition = 4,
        Form = 5,
    }
}
