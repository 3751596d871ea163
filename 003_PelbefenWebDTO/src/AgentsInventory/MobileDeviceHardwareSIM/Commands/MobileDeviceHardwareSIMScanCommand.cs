/*
 * Create command submitting one agent's SIM scan as a list of slot entries, each
 * MobileDeviceSIMInventoryDto carrying its own SlotIndex.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceHardwareSIM.Commands;

public class MobileDeviceHardwareSIMScanCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public List<MobileDeviceSIMInventoryDto> Slots { get; set; }
}
