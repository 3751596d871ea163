using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Network;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.DevicesDiscovery.Network.Discovery.Data;

namespace Pelbefen.BusinessLogic.CMDB.Services.NetworkScanner;

public static class NetworkHostIdentifier
{
    /// <summary>
    /// Identifies existing network hosts based on MAC address, DNS name or IPv4 address.
    /// </summary>
    /// <param name="context">Database context.</param>
    /// <param name="scan">Discovered device info.</param>
    /// <param name="identifyOnlyByNameOrIPAddress">Ignore the MAC address when identifying the host.</param>
    public static async Task<NetworkHost?> IdentifyHost(DAOContext context, ScanDeviceResult scan, bool identifyOnlyByNameOrIPAddress = false)
    {
        // Lookup order is MAC, then DNS name, then MAC among hosts without MAC and name, and IP
        // only when the device reported no name.
        var hostName = scan.BasicData.DNSName;
        // IPv4Address is read without a null check here.
        var ipv4Address = scan.BasicData.IPv4Address.ToString();
        // An empty MAC turns off every MAC-based step below, leaving name and IP matching.
        var macAddress = identifyOnlyByNameOrIPAddress ? string.Empty : scan.BasicData.MacAddress;

        var existingHost = await IdentifyHostByMacAddressOrName(context, macAddress, hostName);
        if (existingHost != null)
        {
            return existingHost;
        }

        // When a device reports a name, do not guess only from the IP.
        if (!string.IsNullOrEmpty(hostName))
        {
            return null;
        }
        if (!string.IsNullOrEmpty(macAddress))
        {
            // With a MAC but no name, the IP lookup is never reached; the result of this query
            // decides the match.
            return await context.NetworkHosts.FindHostWithoutMacAddressAndName(macAddress);
        }

        return await context.NetworkHosts.IdentifyHostByIPv4Address(ipv4Address);
    }

    /// <summary>
    /// Identifies an already persisted network interface reported by a device scan.
    /// </summary>
    /// <param name="context">Database context.</param>
    /// <param name="hostId">Host ID which owns the interface.</param>
    /// <param name="networkInterface">Interface information from device scan data.</param>
    public static async Task<NetworkHostInterface?> IdentifyHostInterface(DAOContext context, Guid hostId, DeviceNetworkInterface networkInterface)
    {
        // Matching order within one host is MAC, interface index, name, then alias; the first hit
        // wins, so an index match takes precedence over a name match.
        if (!string.IsNullOrWhiteSpace(networkInterface.MacAddress))
        {
            var interfaceByMac = await context.NetworkHostInterfaces.IdentifyHostInterfaceByMacAddress(hostId, networkInterface.MacAddress);
            if (interfaceByMac != null)
            {
                return interfaceByMac;
            }
        }

        // The index is always tried, even when the device did not report a meaningful one.
        var interfaceByIndex = await context.NetworkHostInterfaces.IdentifyHostInterfaceByIndex(hostId, networkInterface.InterfaceIndex);
        if (interfaceByIndex != null)
        {
            return interfaceByIndex;
        }

        if (!string.IsNullOrWhiteSpace(networkInterface.Name))
        {
            var interfaceByName = await context.NetworkHostInterfaces.IdentifyHostInterfaceByName(hostId, networkInterface.Name);
            if (interfaceByName != null)
            {
                return interfaceByName;
            }
        }

        if (!string.IsNullOrWhiteSpace(networkInterface.Alias))
        {
            // The alias lookup is the last step; its result is returned as is, null included.
            return await context.NetworkHostInterfaces.IdentifyHostInterfaceByAlias(hostId, networkInterface.Alias);
        }

        return null;
    }


    /// <summary>
    /// Identifies a host by its MAC address or DNS name.
    /// </summary>
    /// <param name="context">Database context.</param>
    /// <param name="macAddress">MAC address.</param>
    /// <param name="hostName">DNS host name.</param>
    private static async Task<NetworkHost> IdentifyHostByMacAddressOrName(DAOContext context, string macAddress, string hostName)
    {
        if (!string.IsNullOrEmpty(macAddress))
        {
            var byMac = await context.NetworkHosts.IdentifyHostByMacAddress(macAddress);
            if (byMac != null)
            {
                return byMac;
            }
        }

        if (!string.IsNullOrEmpty(hostName))
        {
            return await context.NetworkHosts.IdentifyHostByDNSName(hostName);
        }

        return null;
    }
}
