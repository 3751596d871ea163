// Stands in for Pelbefen.DevicesDiscovery.Network's IPv4Network.
using System.Net;

namespace Pelbefen.DevicesDiscovery.Network.Discovery.Data;

/// <summary>
/// The addresses to scan: IPv4Address1 to IPv4Address2 when a second address is set, else the
/// hosts of IPv4Address1's network under SubnetMask, else IPv4Address1 alone.
/// </summary>
public class IPv4Network
{
    public IPAddress IPv4Address1 { get; set; }
    public IPAddress? IPv4Address2 { get; set; }
    public IPAddress? SubnetMask { get; set; }

    /// <summary>
    /// The addresses in scan order; network and broadcast addresses of a masked network are left
    /// out. At most <paramref name="limit"/> addresses are given.
    /// </summary>
    public IEnumerable<IPAddress> GetAddresses(int limit = 65536)
    {
        uint first = ToUInt(IPv4Address1);
        uint last = first;
        if (IPv4Address2 != null)
        {
            last = ToUInt(IPv4Address2);
            if (last < first)
                (first, last) = (last, first);
        }
        else if (SubnetMask != null)
        {
            uint mask = ToUInt(SubnetMask);
            uint network = first & mask;
            uint broadcast = network | ~mask;
            first = broadcast - network > 1 ? network + 1 : network;
            last = broadcast - network > 1 ? broadcast - 1 : broadcast;
        }

        int count = 0;
        for (ulong address = first; address <= last && count < limit; address++, count++)
            yield return FromUInt((uint)address);
    }

    private static uint ToUInt(IPAddress address)
    {
        byte[] bytes = address.MapToIPv4().GetAddressBytes();
        return ((uint)bytes[0] << 24) | ((uint)bytes[1] << 16) | ((uint)bytes[2] << 8) | bytes[3];
    }

    private static IPAddress FromUInt(uint value)
        => new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
}
