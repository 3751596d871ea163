/*
 * MediatR request that asks for the VNC password of an agent's desktop session and returns it as a
 * string.
 */
using MediatR;

namespace Pelbefen.Web.DTO.AgentsInventory.Commands;

public class AgentDesktopRequestVncPasswordCommand : IRequest<string>
{
    public Guid AgentId { get; set; }
    public string SessionId { get; set; }
}
