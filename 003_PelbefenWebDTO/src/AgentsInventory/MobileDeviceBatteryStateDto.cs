using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// A battery reading reported by a mobile device.
/// </summary>
public class MobileDeviceBatteryStateDto : BaseDto
{
    public Guid Id { get; set; }

    public int CurrentLevel { get; set; }

    public int Health { get; set; }

    public bool IsCharging { get; set; }

    public int Temperature { get; set; }

    public DateTime StateDate { get; set; }
}
