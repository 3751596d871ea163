/*
 * Read-side copy of the connectivity fields in UpdateMobileDeviceConnectivityCommand, without its
 * agent id: five boolean flags and two Wi-Fi identifier strings.
 */
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity;

public class MobileDeviceConnectivityDto
{
    public bool IsWiFiEnabled { get; set; }
    public bool IsMobileDataEnabled { get; set; }
    public bool IsNFCEnabled { get; set; }
    public bool IsBluetoothEnabled { get; set; }
    public bool IsLocationEnabled { get; set; }
    public string WiFiSSID { get; set; }
    public string WiFiBSSID { get; set; }
}
