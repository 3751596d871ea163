using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// The radio and network state last reported by a mobile agent.
/// </summary>
public class MobileDeviceConnectivity : BaseModel
{
    public bool IsWiFiEnabled { get; set; }
    public bool IsMobileDataEnabled { get; set; }
    public bool IsNFCEnabled { get; set; }
    public bool IsBluetoothEnabled { get; set; }
    public bool IsLocationEnabled { get; set; }
    public string WiFiSSID { get; set; }
    public string WiFiBSSID { get; set; }
    public DateTime? CreatedDate { get; set; }
    public DateTime? UpdatedDate { get; set; }
}
