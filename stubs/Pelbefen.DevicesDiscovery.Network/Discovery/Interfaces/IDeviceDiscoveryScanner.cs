// Stands in for Pelbefen.DevicesDiscovery.Network's IDeviceDiscoveryScanner.
using Pelbefen.DevicesDiscovery.Network.Discovery.Data;

namespace Pelbefen.DevicesDiscovery.Network.Discovery.Interfaces;

/// <summary>
/// Finds the devices of a network.
/// </summary>
public interface IDeviceDiscoveryScanner
{
    List<IDeviceData> Scan();
    Task<List<IDeviceData>> ScanAsync();
}
