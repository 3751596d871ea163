/*
 * Runs a discovery scan over one stored network definition and records it in a scan log. TryScan
 * creates a NetworkScanLog and runs Scan, then in its finally block calls FinishScan to stamp the
 * end. Any exception is logged and turns into a false result. Scan loads the definition with its
 * credentials, validates the addresses and calls FindHosts. FindHosts has the first connected
 * agent assigned to this network sweep the IP range, or falls back to a local scanner, then
 * queries SNMP details per device. Scan hands the results to NetworkHostDatabaseUpdater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using AutoMapper;
using Pelbefen.DevicesDiscovery.Network.Discovery.Data;
using Pelbefen.DevicesDiscovery.Network.Discovery.Implementation;
using Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Common;
using Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Enums;
using Pelbefen.DevicesDiscovery.WMI;

namespace Pelbefen.BusinessLogic.CMDB.Services.NetworkScanner
{
    public class NetworkScanService
    {
        /// <summary>
        /// Holds Guid.Empty until InitScan assigns the new log's id, which FinishScan uses to find
        /// the log again.
        /// </summary>
        private Guid scanId;
        private Guid networkId;
        private DAOContext context;
        private readonly IMapper mapper;
        private readonly ILogger<NetworkScanService> logger;
        private readonly IServiceProvider serviceProvider;

        public NetworkScanService(Guid networkId, DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.mapper = mapper;
            this.networkId = networkId;
            this.logger = serviceProvider.GetService<ILogger<NetworkScanService>>();
            this.serviceProvider = serviceProvider;
        }

        private void LogDebug(string message)
        {
            this.logger.LogDebug("[NetworkScanService] {Message}", message);
        }

        /// <summary>
        /// Returns true only when both InitScan and Scan complete.
        /// </summary>
        public async Task<bool> TryScan()
        {
            try
            {
                this.LogDebug($"network [{this.networkId}] scan started.");
                this.scanId = await this.InitScan();
                this.LogDebug($"added new scan with id [{this.scanId}].");


                await this.Scan();
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, "[NetworkScanService] Network scan failed for network [{NetworkId}].", this.networkId);
                return false;
            }
            finally
            {
                // Runs after success or failure, so a failed scan still gets an end date and
                // progress 100 when its log exists. On success this is a second call, because Scan
                // ends with one too, and it rewrites the end date.
                await this.FinishScan();
                this.LogDebug($"network [{this.networkId}] scan completed.");
            }

            return true;
        }

        private async Task Scan()
        {
            var q = new DataQuery();
            q.AddWith("CredentialSnmp");
            q.AddWith("CredentialWindows");
            // Requests the CredentialSnmp and CredentialWindows relations along with the
            // definition, because FindHosts reads both.
            var networks = await context.NetworkDefinitionRepository.GetAsync(this.networkId, q);
            NetworkDefinition network = networks.Data[0];

            // An invalid definition throws, which TryScan catches and reports as a failed scan.
            if (!network.ValidateIpAddressesAndSubnetMask())
            {
                throw new Exception("Invalid IP address, IP address range, or subnet mask.");
            }

            string networkStr = $"{network.Ipv4Address1}-{network.Ipv4Address2}:{network.SubnetMask}";
            this.LogDebug($"retrieved network definition [{networkStr}].");

            this.LogDebug($"discovering devices in network [{networkStr}] started.");
            var deviceResults = await FindHosts(network);
            this.LogDebug($"discovering devices in network [{networkStr}] completed. Found {deviceResults.Count} devices.");

            var updater = new NetworkHostDatabaseUpdater(context, network);
            await updater.Update(deviceResults);
            await this.FinishScan();
        }

        private async Task<Guid> InitScan()
        {
            // Progress starts at 1, and FinishScan sets it to 100; nothing in between updates it.
            NetworkScanLog scan = new NetworkScanLog
            {
                StartDate = DateTime.Now,
                Progress = 1,
                NetworkDefinitionId = networkId
            };

            await context.NetworkScanLogs.AddAsync(scan);
            // Committing before the id is returned ensures the log exists before scanning begins.
            await this.context.CommitAsync();

            return scan.Id;
        }

        private async Task FinishScan()
        {
            var scanResult = await context.NetworkScanLogs.GetAsync(this.scanId);
            NetworkScanLog scan = scanResult.Data.FirstOrDefault();
            // When no log matches scanId, FinishScan returns without changing anything.
            if (scan == null)
            {
                return;
            }

            scan.EndDate = DateTime.Now;
            scan.Progress = 100;

            await context.NetworkScanLogs.EditAsync(scan);
            await this.context.CommitAsync();
        }

        private async Task<List<ScanDeviceResult>> FindHosts(NetworkDefinition network)
        {
            var result = new List<ScanDeviceResult>();
            var networkCredentials = new NetworkCredentials();

            // AuthenticationProtocol and EncryptionType are read with .Value, so an SNMP
            // credential needs both set. The stored numbers are cast straight to the discovery
            // enums.
            if (network.CredentialSnmp != null)
            {
                networkCredentials.SNMPSettings = new SNMPSettings
                {
                    PortNumber = network.CredentialSnmp.PortNumber,
                    ProtocolVersion = (SNMPProtocolVersionEnum)network.CredentialSnmp.ProtocolVersion,
                    ReadCommunity = network.CredentialSnmp.ReadCommunity,
                    AuthenticationProtocol = (SNMPAuthenticationProtocolEnum)network.CredentialSnmp.AuthenticationProtocol.Value,
                    EncryptionType = (SNMPEncryptionTypeEnum)network.CredentialSnmp.EncryptionType.Value
                };
            }

            if (network.CredentialWindows != null)
            {
                // A null stored password is passed to Decrypt as an empty string.
                string passEncrypted = network.CredentialWindows.Password ?? "";
                string password = SecretCryptography.Decrypt(passEncrypted);
                networkCredentials.WMICredentials = new WMICredentials(network.CredentialWindows.Username, password);
            }

            var networkDeviceResults = await ScanAsync(network, networkCredentials);

            foreach (IDeviceData networkDevice in networkDeviceResults)
            {
                var device = new ScanDeviceResult();

                // Each scanner result must be a DeviceBasicData, or this cast throws and the whole
                // scan fails.
                DeviceBasicData networkDeviceConv = (DeviceBasicData)networkDevice;

                device.BasicData = networkDeviceConv;

                // SNMP details are fetched one device at a time, and only for SNMP-enabled
                // devices. The network's SNMP settings are reused, and they are null when the
                // network has no SNMP credential.
                if (networkDeviceConv.SNMPEnabled)
                {
                    var snmpDiscoverer = new SNMPDeviceDiscovering(networkDeviceConv.IPv4Address, networkCredentials.SNMPSettings);
                    device.SNMPData = (SNMPDeviceSystemInfo)await snmpDiscoverer.DiscoverAsync();
                }

                result.Add(device);
            }

            return result;
        }

        private async Task<List<IDeviceData>> ScanAsync(NetworkDefinition network, NetworkCredentials networkCredentials)
        {
            var hostsIds = new List<Guid>();
            // This first scope is used only to find connected agent ids; the scan itself gets its
            // own scope below.
            using (var scope = this.serviceProvider.CreateScope())
            {
                IAgentHubService agentHub = scope.ServiceProvider.GetService<IAgentHubService>();

                // Agents qualify when one of their configuration groups lists this network's id
                // under AgentModulesNetworkScannerNetworks and the agent hub reports them as
                // connected.
                var scannerConfigIds = await context.ConfigurationGroup.GetAllContainingTextConfigurationIds("AgentModulesNetworkScannerNetworks", network.Id.ToString());
                var scannerAgents = (await context.AgentRepository.GetWindowsAgentByConfigurationGroups(scannerConfigIds)).Data;
                hostsIds = agentHub.GetConnectedAgentIds(scannerAgents.Select(x => x.Id).ToList());
            }

            // IPv4 address range for scanning
            var ipV4Network = new IPv4Network
            {
                IPv4Address1 = IPAddress.Parse(network.Ipv4Address1),
                IPv4Address2 = !string.IsNullOrEmpty(network.Ipv4Address2) ? IPAddress.Parse(network.Ipv4Address2!) : null,
                SubnetMask = !string.IsNullOrEmpty(network.SubnetMask) ? IPAddress.Parse(network.SubnetMask!) : null,
            };

            List<IDeviceData> result;
            // With any connected agent, only the first one runs the sweep and receives just the
            // SNMP settings. Otherwise the sweep runs from this server with the full credential
            // set, including WMI.
            if (hostsIds.Any())
            {
                var hostId = hostsIds.First();
                using (var scope = this.serviceProvider.CreateScope())
                {
                    IAgentHubService agentHub = scope.ServiceProvider.GetService<IAgentHubService>();
                    var opScanner = new PelbefenAgentDeviceDiscoveryScanner(ipV4Network, networkCredentials.SNMPSettings, agentHub, hostId);
                    result = await opScanner.ScanAsync();
                }
            }
            else
            {
                var scanner = new BasicDeviceDiscoveryScanner(ipV4Network, networkCredentials, serviceProvider);
                result = await scanner.ScanAsync();
            }

            return result;
        }
    }
}
