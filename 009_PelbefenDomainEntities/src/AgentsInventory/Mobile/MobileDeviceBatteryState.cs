using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// A battery reading reported by a mobile agent.
/// </summary>
public class MobileDeviceBatteryState : BaseModel
{
    public int CurrentLevel { get; set; }
    public int Health { get; set; }
    public bool IsCharging { get; set; }
    public int Temperature { get; set; }
    public DateTime StateDate { get; set; }
}
