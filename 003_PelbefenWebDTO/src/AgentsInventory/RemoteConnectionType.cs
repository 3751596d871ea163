namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// Ways to connect to an agent's or asset's machine.
/// </summary>
public enum RemoteConnectionType
{
    ITMAgent,
    MSRA,
    VNC,
    WebRTC,
    RDP,
    MeshCommander,
    TeamViewer
}
