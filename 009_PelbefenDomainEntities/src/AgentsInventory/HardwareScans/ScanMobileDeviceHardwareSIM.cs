using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One scan of the SIM cards of a mobile agent's device.
/// </summary>
public class ScanMobileDeviceHardwareSIM : BaseModel
{
    public ScanMobileDeviceHardwareSIM()
    {
        Id = Guid.NewGuid();
    }

    public Guid AgentId { get; set; }
    public Agent Agent { get; set; }

    public DateTime? ScanDate { get; set; }

    public List<ScanMobileDeviceSIM> SIMs { get; set; } = new();
}
