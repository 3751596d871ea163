namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Operation an agent applies to a Windows service.
/// </summary>
public enum AgentServiceOperationType
{
    Start = 0,
    Stop = 1,
    Restart = 2,
}
