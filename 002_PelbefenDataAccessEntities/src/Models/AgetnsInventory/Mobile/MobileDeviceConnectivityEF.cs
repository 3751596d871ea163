namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// <summary>
/// Row of the MobileDeviceConnectivity table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class MobileDeviceConnectivityEF : HorizonEntityBase
{
    public bool IsWiFiEnabled { get; set; }
    public bool IsMobileDataEnabled { get; set; }
    public bool IsNFCEnabled { get; set; }
    public bool IsBluetoothEnabled { get; set; }
    public bool IsLocationEnabled { get; set; }
    public string WiFiSSID { get; set; }
    public string WiFiBSSID { get; set; }
}
