namespace Pelbefen.Shared;

/// <summary>
/// How a workflow node runs its action: waiting for the result, continuing after the action completes, or only on success.
/// </summary>
public enum WorkflowNodeInvokeMode
{
    Waiting = 0,
    AfterActionCompletion = 1,
    ContinueOnSuccessOnly = 2,

    // Other names callers use for the same values.
    WaitForResult = Waiting,
    ActionCompletion = AfterActionCompletion,
}
