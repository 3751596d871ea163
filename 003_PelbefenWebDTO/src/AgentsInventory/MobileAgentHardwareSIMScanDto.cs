using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// SIM slots of the last hardware scan of a mobile device.
/// </summary>
public class MobileAgentHardwareSIMScanDto : BaseDto
{
    public List<MobileDeviceSIMDto> Slots { get; set; }
}
