using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// Applications of the last software scan of a mobile device.
/// </summary>
public class MobileAgentAppScanDto : BaseDto
{
    public List<MobileDeviceAppDto> Applications { get; set; }
}
