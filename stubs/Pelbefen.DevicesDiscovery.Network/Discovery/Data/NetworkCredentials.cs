// Stands in for Pelbefen.DevicesDiscovery.Network's NetworkCredentials.
using Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Common;
using Pelbefen.DevicesDiscovery.WMI;

namespace Pelbefen.DevicesDiscovery.Network.Discovery.Data;

/// <summary>
/// Credentials a discovery may use: SNMP settings and Windows (WMI) credentials, each optional.
/// </summary>
public class NetworkCredentials
{
    public SNMPSettings? SNMPSettings { get; set; }
    public WMICredentials? WMICredentials { get; set; }
}
