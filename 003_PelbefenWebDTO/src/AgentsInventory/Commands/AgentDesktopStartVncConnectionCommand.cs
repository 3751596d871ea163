/*
 * MediatR command with no reply value that carries an agent, a session, a VNC client address and a
 * password.
 */
using MediatR;

namespace Pelbefen.Web.DTO.AgentsInventory.Commands;

public class AgentDesktopStartVncConnectionCommand : IRequest
{
    public Guid AgentId { get; set; }
    public string SessionId { get; set; }
    public string VncClientAddress { get; set; }
    public string Password { get; set; }
}
