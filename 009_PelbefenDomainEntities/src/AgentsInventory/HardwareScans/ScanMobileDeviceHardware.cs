using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// The hardware a mobile agent reported with one hardware scan; RAM and InternalStorage are in
/// bytes.
/// </summary>
public class ScanMobileDeviceHardware : BaseModel
{
    public ScanMobileDeviceHardware()
    {
        Id = Guid.NewGuid();
    }

    public Guid ScanHardwareId { get; set; }
    public ScanHardware ScanHardware { get; set; }
    public int? CPUCores { get; set; }
    public string CPUArchitecture { get; set; }
    public long? RAM { get; set; }
    public long? InternalStorage { get; set; }
}
