using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// Files found by the last file scan of a mobile device.
/// </summary>
public class MobileDeviceFileScanDto : BaseDto
{
    public DateTime? ScanDate { get; set; }
    public List<MobileDeviceFileInventoryDto> Files { get; set; }
}
