/*
 * Runs a device discovery scan on a remote agent instead of locally, for the IPv4 range, SNMP
 * settings and agent id given at construction. ScanAsync turns the network and SNMP settings into
 * DTOs, with addresses as strings and enums as integers, and sends them to the agent through the
 * hub service. It then maps each returned record to a DeviceBasicData. A non-OK agent status
 * becomes a CommunicationException, so callers get either the full list or an exception.
 */
using Pelbefen.DevicesDiscovery.Network.Discovery.Data;
using Pelbefen.DevicesDiscovery.Network.Discovery.Interfaces;
using Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Common;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.DeviceDiscoveries;
using System.ServiceModel;

namespace Pelbefen.BusinessLogic.Core.Services;

internal class PelbefenAgentDeviceDiscoveryScanner : IDeviceDiscoveryScanner
{
    private readonly IPv4Network ipv4Network;
    private readonly SNMPSettings snmpSettings;
    private readonly IAgentHubService agentService;
    private readonly Guid agentId;

    public PelbefenAgentDeviceDiscoveryScanner(IPv4Network ipv4Network, SNMPSettings snmpSettings,
        IAgentHubService agentService, Guid agentId)
    {
        this.ipv4Network = ipv4Network;
        this.snmpSettings = snmpSettings;
        this.agentService = agentService;
        this.agentId = agentId;
    }

    /// <summary>
    /// The synchronous path is not available; callers must use ScanAsync.
    /// </summary>
    public List<IDeviceData> Scan()
        => throw new NotSupportedException();

    public async Task<List<IDeviceData>> ScanAsync()
    {
        // The null-conditional calls let a missing address or mask reach the DTO as null instead
        // of throwing.
        IPv4NetworkDto ipv4NetworkDto = new IPv4NetworkDto
        {
            IPv4Address1 = ipv4Network.IPv4Address1?.ToString(),
            IPv4Address2 = ipv4Network.IPv4Address2?.ToString(),
            SubnetMask = ipv4Network.SubnetMask?.ToString()
        };
    
        // Enum settings travel as their integer values, so the agent must read the same numbering.
        SNMPSettingsDto snmpSettingsDto = new SNMPSettingsDto
        {
            AuthenticationPassword = snmpSettings.AuthenticationPassword,
            ContextName = snmpSettings.ContextName,
            AuthenticationProtocol = (int)snmpSettings.AuthenticationProtocol,
            EncryptionPassword = snmpSettings.EncryptionPassword,
            EncryptionType = (int)snmpSettings.EncryptionType,
            PortNumber = snmpSettings.PortNumber,
            ProtocolVersion = (int)snmpSettings.ProtocolVersion,
            ReadCommunity = snmpSettings.ReadCommunity,
            UserName = snmpSettings.UserName
        };
        var response = await agentService.DeviceDiscoveryScanAsync(this.agentId, ipv4NetworkDto, snmpSettingsDto);
        // Any status other than OK throws here, before response.Data is read.
        if(response.CommandStatus != Pelbefen.Utilities.ResultStatus.OK)
        {
            throw new CommunicationException($"Pelbefen agent error: {response.CommandStatus}");
        }
          

        // Address text that IPAddress.TryParse rejects becomes a null IPv4Address, so one bad
        // entry does not fail the whole list. Cast widens the items to IDeviceData for the
        // interface's return type.
        return response.Data
            .ConvertAll(x => new DeviceBasicData
            {
                DNSName = x.DnsName,
                IPv4Address = System.Net.IPAddress.TryParse(x.IPv4Address, out var ip) ? ip : null,
                MacAddress = x.MacAddress,
                NetworkInterfaceVendor = x.NetworkInterfaceVendor,
                ReplyToPingTimeMs = x.ReplyToPingTimeMs,
                SNMPEnabled = x.SNMPEnabled,
                WMIEnabled = x.WMIEnabled
            })
            .Cast<IDeviceData>()
            .ToList();
    }
}
