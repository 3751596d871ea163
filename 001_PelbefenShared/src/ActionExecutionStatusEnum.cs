namespace Pelbefen.Shared;

/// <summary>
/// State of a queued rule action (RuleActionQueue.Status); stored as its number.
/// </summary>
public enum ActionExecutionStatusEnum
{
    Scheduled = 0,
    InProgress = 1,
    Executed = 2,
    Error = 3,
}
