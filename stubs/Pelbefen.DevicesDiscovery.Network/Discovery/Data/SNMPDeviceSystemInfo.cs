// Stands in for Pelbefen.DevicesDiscovery.Network's SNMPDeviceSystemInfo.
namespace Pelbefen.DevicesDiscovery.Network.Discovery.Data;

/// <summary>
/// The SNMP system group of a device (sysName, sysLocation, sysDescr).
/// </summary>
public class SNMPDeviceSystemInfo : IDeviceData
{
    public string Name { get; set; }
    public string Location { get; set; }
    public string Description { get; set; }
}
