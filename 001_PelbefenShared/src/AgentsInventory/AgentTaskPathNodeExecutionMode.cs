namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// How a task path node is executed. No caller names a member yet.
/// </summary>
public enum AgentTaskPathNodeExecutionMode
{

}
