namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Status of a scheduled agent task log entry. No caller names a member yet; the value is stored and shown as sent by the agent.
/// </summary>
public enum AgentTaskLogStatus
{

}
