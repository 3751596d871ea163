/*
 * Create command for one battery reading of an agent: current level, health code, charging flag
 * and temperature as ints and a bool, plus a date held as a long.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceBatteryState.Commands;

public class CreateMobileDeviceBatteryStateCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public int CurrentLevel { get; set; } 
    public int Health { get; set; }
    public bool IsCharging { get; set; }
    public int Temperature { get; set; }
    public long StateDate { get; set; }
}
