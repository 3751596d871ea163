using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;

namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// <summary>
/// Hardware figures a mobile agent reports with a hardware scan.
/// </summary>
public class ScanMobileDeviceHardwareEF : HorizonEntityBase
{
    public Guid ScanHardwareId { get; set; }
    public ScanHardwareEF ScanHardware { get; set; }

    public int CPUCores { get; set; }
    public string? CPUArchitecture { get; set; }
    public long RAMBytes { get; set; }
    public long InternalStorageBytes { get; set; }
}
