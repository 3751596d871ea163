namespace Pelbefen.Shared.AgentsInventory;
/// <summary>
/// Kind of a node in an agent task path diagram.
/// </summary>
public enum AgentTaskPathNodeType
{
    Start,
    Stage,
    Condition,
    Shell
}
