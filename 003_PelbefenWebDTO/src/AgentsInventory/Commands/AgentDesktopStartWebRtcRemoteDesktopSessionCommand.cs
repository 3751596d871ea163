using System.Collections.Generic;
using MediatR;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.DTO.AgentsInventory.Commands;

/// <summary>
/// MediatR command with no reply value that starts a WebRTC remote desktop session for one session
/// on an agent.
/// </summary>
public class AgentDesktopStartWebRtcRemoteDesktopSessionCommand : IRequest
{
    public Guid AgentId { get; set; }
    public string SessionId { get; set; }
    /// <summary>
    /// Starts as an empty list rather than null, so callers can add ICE servers without creating
    /// the list first.
    /// </summary>
    public List<WebRtcIceServerDto> IceServers { get; set; } = new();
}
