using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.Console.Models;

/// <summary>
/// WebRTC remote desktop page: the agent, the signalling session and the ICE servers to use.
/// </summary>
public class ConnectionWebRtcVM
{
    public string? Name { get; set; }
    public Guid AgentId { get; set; }
    public string? SessionId { get; set; }
    public List<WebRtcIceServerDto> IceServers { get; set; } = new();
}
