/*
 * Extension helpers for IPv4 subnet arithmetic: broadcast and network addresses from a mask,
 * subnet membership by mask or by prefix length, counting mask bits, and converting an address to
 * a 32-bit number. The byte-wise helpers work on the raw address bytes, while ParseToUInt32 works
 * on the dotted string form.
 */
using System;
using System.Linq;
using System.Net;

namespace Pelbefen.Utilities.NetworkUtilities.Extensions;

public static class IPv4AddressExtesions
{
    public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress subnetMask)
    {
        var ipAdressBytes = address.GetAddressBytes();
        var subnetMaskBytes = subnetMask.GetAddressBytes();

        var broadcastAddress = new byte[ipAdressBytes.Length];
        for (var i = 0; i < broadcastAddress.Length; i++)
            broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
        return new IPAddress(broadcastAddress);
    }

    public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
    {
        var ipAdressBytes = address.GetAddressBytes();
        var subnetMaskBytes = subnetMask.GetAddressBytes();

        var broadcastAddress = new byte[ipAdressBytes.Length];
        for (var i = 0; i < broadcastAddress.Length; i++) broadcastAddress[i] = (byte)(ipAdressBytes[i] & subnetMaskBytes[i]);
        return new IPAddress(broadcastAddress);
    }

    public static bool IsInSameSubnet(this IPAddress address1, IPAddress address2, IPAddress subnetMask)
    {
        var network1 = address1.GetNetworkAddress(subnetMask);
        var network2 = address2.GetNetworkAddress(subnetMask);

        return network1.Equals(network2);
    }

    public static uint ParseToUInt32(this IPAddress address)
    {
        uint result = 0;
        // Convert to IPv4 string representation
        var s = address.ToString().Split('.');

        // Parse each octect
        for (var i = 0; i < 4; i++) result = (result << 8) + uint.Parse(s[i]);
        return result;
    }

    public static bool AddressBelongsToNetwork(this IPAddress address, IPAddress networkAddress, int subnetMask_Bits)
    {
        var address_uint = ParseToUInt32(address);
        var networkAddress_uint = ParseToUInt32(networkAddress);

        var subnetMask = subnetMask_Bits;

        // Shift constant to get subnet mask value
        var subnetMaskValue = uint.MaxValue << (32 - subnetMask);

        // Check if address belongs to network
        if ((networkAddress_uint & subnetMaskValue) == (address_uint & subnetMaskValue)) return true;

        return false;
    }

    public static int ToBits(this IPAddress address)
    {
        var setBitCount = 0;
        foreach (var addressByte in address.GetAddressBytes())
        {
            var bin = Convert.ToString(addressByte, 2).Select(x => x.ToString()).ToArray();
            for (var j = 0; j < bin.Length; j++) setBitCount += Convert.ToByte(bin[j]); //total number of 1's
        }

        return setBitCount;
    }

    public static uint ToInt(this IPAddress address)
    {
        var bytes = address.GetAddressBytes();
        // The address bytes are in network order, so reversing them gives BitConverter the same
        // number as ParseToUInt32 on little-endian hardware.
        Array.Reverse(bytes);

        return BitConverter.ToUInt32(bytes, 0);
    }
}
