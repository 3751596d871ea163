// Stands in for Pelbefen.DevicesDiscovery.Network's DeviceNetworkInterface.
namespace Pelbefen.DevicesDiscovery.Network.Discovery.Data;

/// <summary>
/// One network interface of a discovered device, with the devices seen on it (by MAC address).
/// </summary>
public class DeviceNetworkInterface
{
    public int? InterfaceIndex { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Alias { get; set; }
    public string IPv4Address { get; set; }
    public string IPv4NetworkAddress { get; set; }
    public string SubnetMask { get; set; }
    public string MacAddress { get; set; }
    public int? InterfaceType { get; set; }
    public string MediaType { get; set; }
    public string ConnectorType { get; set; }
    public long? Speed { get; set; }
    public long? MaxSpeed { get; set; }
    public byte? DuplexMode { get; set; }
    public int? Mtu { get; set; }
    public byte? AdminStatus { get; set; }
    public byte? OperationalStatus { get; set; }
    public bool? IsPhysical { get; set; }
    public bool? IsEnabled { get; set; }
    public short? SlotNumber { get; set; }
    public short? SubSlotNumber { get; set; }
    public short? PortNumber { get; set; }
    public string Vendor { get; set; }
    public string Model { get; set; }
    public string SerialNumber { get; set; }
    public List<DeviceConnectedDevice> ConnectedDevices { get; set; } = new();
}

/// <summary>
/// A neighbour seen on an interface.
/// </summary>
public class DeviceConnectedDevice
{
    public string MacAddress { get; set; }
    public string IPv4Address { get; set; }
}
