/*
 * An update command pairing a Guid agent id with the token string to store for that agent.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Commands;

public class UpdateMobileDeviceFCMTokenCommand : UpdateCommand
{
    public Guid AgentId { get; set; }
    public string Token { get; set; }
}
