using Pelbefen.DataAccess.Entities.Models.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;

/// <summary>
/// One SIM scan of a mobile agent; the SIM slots it found are its ScanMobileDeviceSIMEF rows.
/// </summary>
public class ScanMobileDeviceHardwareSIMEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public AgentEF Agent { get; set; }

    public DateTime? ScanDate { get; set; }

    public ICollection<ScanMobileDeviceSIMEF> SIMs { get; set; } = new List<ScanMobileDeviceSIMEF>();
}
