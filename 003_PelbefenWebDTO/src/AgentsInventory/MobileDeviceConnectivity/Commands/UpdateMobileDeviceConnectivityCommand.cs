/*
 * Update command for an agent's connectivity snapshot: five on/off flags for Wi-Fi, mobile data,
 * NFC, Bluetooth and location, plus the Wi-Fi SSID and BSSID strings.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Commands;

public class UpdateMobileDeviceConnectivityCommand : UpdateCommand
{
    /// <summary>
    /// MobileDeviceConnectivityDto has every field below, but not this AgentId.
    /// </summary>
    public Guid AgentId { get; set; }
    public bool IsWiFiEnabled { get; set; }
    public bool IsMobileDataEnabled { get; set; }
    public bool IsNFCEnabled { get; set; }
    public bool IsBluetoothEnabled { get; set; }
    public bool IsLocationEnabled { get; set; }
    public string WiFiSSID { get; set; }
    public string WiFiBSSID { get; set; }
}
