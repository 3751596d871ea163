// Stands in for Pelbefen.DevicesDiscovery.Network's IDeviceData.
namespace Pelbefen.DevicesDiscovery.Network.Discovery.Data;

/// <summary>
/// Data found about one device by a discovery.
/// </summary>
public interface IDeviceData
{
}
