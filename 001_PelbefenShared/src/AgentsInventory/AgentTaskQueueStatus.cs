namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// State of a task queued for an agent. TimedOut, RanCompleted and RanError are final.
/// </summary>
public enum AgentTaskQueueStatus
{
    Queued = 0,
    RanCompleted = 1,
    RanError = 2,
    TimedOut = 3,
}
