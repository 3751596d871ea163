namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Security of the network a Wi-Fi profile configures; stored in the profile's serialized
/// parameters (KeyType).
/// </summary>
public enum MobileDeviceWiFiProfileKeyType
{
    WPA = 0,
    WEP = 1,
    None = 2,
}
