namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Session an agent task node runs in: the system service, the logged-in user, or the agent itself.
/// </summary>
public enum AgentTaskExecutionScope
{
    System = 0,
    User = 1,
    Agent = 2,
}
