// Stands in for Pelbefen.DevicesDiscovery.Network's DeviceBasicData.
using System.Net;
using Pelbefen.Shared.Network;

namespace Pelbefen.DevicesDiscovery.Network.Discovery.Data;

/// <summary>
/// What a sweep finds about one answering address: name, MAC, ping time, which management
/// services answer, and the recognised device type.
/// </summary>
public class DeviceBasicData : IDeviceData
{
    public string DNSName { get; set; }
    public IPAddress? IPv4Address { get; set; }
    public string MacAddress { get; set; }
    public string NetworkInterfaceVendor { get; set; }
    public int? ReplyToPingTimeMs { get; set; }
    public bool SNMPEnabled { get; set; }
    public bool WMIEnabled { get; set; }
    public DeviceType DeviceType { get; set; } = DeviceType.Unknown;
    public decimal? DeviceTypeConfidencePercent { get; set; }
    public DeviceTypeRecognitionMethod? DeviceTypeRecognitionMethod { get; set; }
    public List<DeviceNetworkInterface> NetworkInterfaces { get; set; }
}
