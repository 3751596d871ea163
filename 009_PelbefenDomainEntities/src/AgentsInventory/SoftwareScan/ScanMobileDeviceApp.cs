using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

/// <summary>
/// One app installed on a mobile device, found by a mobile software scan.
/// </summary>
public class ScanMobileDeviceApp : BaseModel
{
    public ScanMobileDeviceApp()
    {
        Id = Guid.NewGuid();
    }

    public Guid? ScanSoftwareId { get; set; }
    public ScanSoftware ScanSoftware { get; set; }
    public Guid UniqueMobileDeviceAppId { get; set; }
    public UniqueMobileDeviceApp UniqueMobileDeviceApp { get; set; }
    public string Version { get; set; }
    public bool IsEnabled { get; set; }
}
