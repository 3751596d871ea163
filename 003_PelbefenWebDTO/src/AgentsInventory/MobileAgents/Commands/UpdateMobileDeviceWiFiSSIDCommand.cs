/*
 * An update command pairing a Guid agent id with the new SSID string for that agent.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Commands;

public class UpdateMobileDeviceWiFiSSIDCommand : UpdateCommand
{
    public Guid AgentId { get; set; }
    public string SSID { get; set; }
}
