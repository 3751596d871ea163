/*
 * Lists the ways network interfaces are discovered, numbered 0 to 2 in order.
 */
namespace Pelbefen.Shared.Network
{
    public enum DeviceNetworkInterfacesDiscoveryType
    {
        ARP,
        SNMP,
        WMI
    }
}
