/*
 * Describes a network by one IPv4 address or an address range, optionally covering a whole subnet,
 * with optional SNMP and Windows credentials. ValidateIpAddressesAndSubnetMask checks the
 * addresses through the private helpers below.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Credentials;
using System.Net;
using System.Net.Sockets;

namespace Pelbefen.Domain.Entities.DataSources;

public class NetworkDefinition : BaseModel
{
    public string Name { get; set; }
    public string Ipv4Address1 { get; set; }
    public string? Ipv4Address2 { get; set; }
    public string? SubnetMask { get; set; }
    public bool IsEntireSubnet { get; set; }
    public Guid? CredentialSnmpId { get; set; }
    public CredentialSnmp? CredentialSnmp { get; set; }
    public Guid? CredentialWindowsId { get; set; }
    public CredentialWindows? CredentialWindows { get; set; }
    public bool IdentifyDevicesOnlyByNameOrIPAddress { get; set; }
    /// <summary>
    /// Ipv4Address1 must be valid. A non-blank Ipv4Address2 must be valid and not lower than the
    /// first; equal addresses pass. The mask is checked only when IsEntireSubnet is set.
    /// </summary>
    public bool ValidateIpAddressesAndSubnetMask()
    {
        if (!IsValidIPv4(Ipv4Address1))
            return false;

        if (!string.IsNullOrWhiteSpace(Ipv4Address2))
        {
            if (!IsValidIPv4(Ipv4Address2))
                return false;

            if (CompareIPv4Addresses(Ipv4Address1, Ipv4Address2) > 0)
                return false;
        }

        if (IsEntireSubnet && !IsValidSubnetMask(SubnetMask))
            return false;

        return true;
    }

    private static bool IsValidIPv4(string? address)
    {
        return !string.IsNullOrWhiteSpace(address) && IPAddress.TryParse(address, out var ip) && ip.AddressFamily == AddressFamily.InterNetwork &&
               address == ip.ToString();
    }

    private static bool IsValidSubnetMask(string mask)
    {
        if (!IsValidIPv4(mask))
            return false;

        var bytes = IPAddress.Parse(mask).GetAddressBytes();
        var number = ~((bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3]);

        return (number & (number + 1)) == 0;
    }

    private static int CompareIPv4Addresses(string address1, string address2)
    {
        // Byte-by-byte comparison of the big-endian bytes matches numeric address order. The
        // result is negative, zero or positive.
        var a = IPAddress.Parse(address1).GetAddressBytes();
        var b = IPAddress.Parse(address2).GetAddressBytes();

        for (int i = 0; i < a.Length; i++)
        {
            int result = a[i].CompareTo(b[i]);
            if (result != 0) return result;
        }

        return 0;
    }

}
