namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Kind of agent task definition: a plain task or a policy.
/// </summary>
public enum AgentTaskDefinitionType
{
    Task = 0,
    Policy = 1,
}
