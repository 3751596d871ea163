namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Connection state of an agent: whether one exists for a workstation, whether it reported
/// lately (Working/Disconnected), and its hub state (Online/Offline/UnderMaintenance).
/// </summary>
public enum AgentStatus
{
    NoExists = 0,
    Working = 1,
    Disconnected = 2,
    Online = 3,
    Offline = 4,
    UnderMaintenance = 5,
}
