using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Network;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.DevicesDiscovery.Network.Discovery.Data;

namespace Pelbefen.BusinessLogic.CMDB.Services.NetworkScanner
{
    /// <summary>
    /// Handles identification and database updates of network hosts discovered during network scanning.
    /// </summary>
    public class NetworkHostDatabaseUpdater
    {
        private readonly DAOContext context;
        private readonly NetworkDefinition network;

        /// <summary>
        /// Constructor for NetworkHostDatabaseUpdater.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="network"></param>
        public NetworkHostDatabaseUpdater(DAOContext context, NetworkDefinition network)
        {
            this.context = context;
            this.network = network;
        }

        /// <summary>
        /// Method to update or create network hosts in the database after a scan.
        /// </summary>
        /// <param name="networkHosts">List of scan device results.</param>
        public async Task Update(List<ScanDeviceResult> networkHosts)
        {
            // New hosts are only collected here and added after the loop, so identification
            // queries for later scans in this batch do not see them; two scans of the same device
            // in one call can both create a host.
            var hostsToAdd = new List<NetworkHost>();
            var processedInterfaces = new List<NetworkHostInterface>();

            foreach (var scan in networkHosts)
            {
                // When the network is set to identify only by name or IP, the MAC address is
                // ignored for matching.
                var existingHost = await NetworkHostIdentifier.IdentifyHost(context, scan, network.IdentifyDevicesOnlyByNameOrIPAddress);
                if (existingHost == null)
                {
                    var createdHost = CreateNetworkHost(scan);
                    hostsToAdd.Add(createdHost);
                    processedInterfaces.AddRange(createdHost.NetworkInterfaces);
                }
                else
                {
                    await UpdateNetworkHost(existingHost, scan);
                    // A null interface list from the scan is treated as empty, so the existing
                    // host keeps its stored interfaces untouched.
                    var hostInterfaces = await UpdateNetworkInterfaces(existingHost.Id, scan.BasicData.NetworkInterfaces ?? Enumerable.Empty<DeviceNetworkInterface>());
                    processedInterfaces.AddRange(hostInterfaces);
                }
            }

            foreach (var newHost in hostsToAdd)
            {
                await context.NetworkHosts.AddAsync(newHost);
            }

            // Hosts and interfaces are committed before connections are processed, so every
            // interface a connection refers to already exists in the store.
            await context.CommitAsync();

            // Only interfaces created or updated in this batch can be the local end of a
            // connection; the remote end may also come from the store.
            await UpdateInterfaceConnections(networkHosts, processedInterfaces);
            await context.CommitAsync();

        }



        /// <summary>
        /// Creates a new <see cref="NetworkHost"/> from scan data including embedded interfaces.
        /// </summary>
        /// <param name="scan">Device scan result.</param>
        /// <returns>New host entity with interfaces.</returns>
        private NetworkHost CreateNetworkHost(ScanDeviceResult scan)
        {
            var now = DateTime.UtcNow;
            var host = new NetworkHost
            {
                Id = Guid.NewGuid(),
                CreatedDate = now,
                LastScanDate = now
            };

            ApplyScanData(host, scan);
            // A host whose scan reports no interfaces gets an empty list, never null, so the
            // caller can always add its interfaces to the batch.
            host.NetworkInterfaces = scan.BasicData.NetworkInterfaces?
                .Select(i =>
                {
                    var iface = CreateNetworkHostInterface(i);
                    iface.NetworkHostId = host.Id;
                    return iface;
                })
                .ToList() ?? [];

            return host;
        }

        /// <summary>
        /// Updates all scan-derived properties of an existing <see cref="NetworkHost"/> and persists the entity.
        /// </summary>
        /// <param name="host">Persisted host entity.</param>
        /// <param name="scan">Device scan result.</param>
        private async Task UpdateNetworkHost(NetworkHost host, ScanDeviceResult scan)
        {
            ApplyScanData(host, scan);
            host.LastScanDate = DateTime.UtcNow;
            await context.NetworkHosts.EditAsync(host);
        }

        /// <summary>
        /// Identifies existing NetworkHostInterface records captured from a device, updates them, or
        /// creates new ones when no matching record is found.
        /// </summary>
        /// <param name="hostId">Host ID which owns the interfaces.</param>
        /// <param name="interfaces">Interfaces reported by the host during scan.</param>
        private async Task<List<NetworkHostInterface>> UpdateNetworkInterfaces(Guid hostId, IEnumerable<DeviceNetworkInterface> interfaces)
        {
            var result = new List<NetworkHostInterface>();
            foreach (var source in interfaces)
            {
                var existingInterface = await NetworkHostIdentifier.IdentifyHostInterface(context, hostId, source);
                if (existingInterface == null)
                {
                    var newInterface = CreateNetworkHostInterface(source);
                    newInterface.NetworkHostId = hostId;
                    await context.NetworkHostInterfaces.AddAsync(newInterface);
                    result.Add(newInterface);
                    continue;
                }

                // The matched record is overwritten field by field, including its MAC address, so
                // a match by index, name or alias can change the stored MAC.
                ApplyScanData(existingInterface, source);
                await context.NetworkHostInterfaces.EditAsync(existingInterface);
                result.Add(existingInterface);
            }

            return result;
        }

        /// <summary>
        /// Discovers, creates and refreshes interface-to-interface topology connections.
        /// </summary>
        /// <param name="networkHosts">Scanned network hosts with embedded interfaces.</param>
        /// <param name="currentBatchInterfaces">Interfaces created or updated during the current sync batch.</param>
        private async Task UpdateInterfaceConnections(List<ScanDeviceResult> networkHosts, List<NetworkHostInterface> currentBatchInterfaces)
        {
            // Several interfaces may share a MAC address (case-insensitive); only the first one
            // seen in the batch is used for connection lookups.
            var localInterfacesByMac = currentBatchInterfaces
                .Where(i => !string.IsNullOrWhiteSpace(i.MacAddress))
                .GroupBy(i => i.MacAddress, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

            foreach (var scan in networkHosts)
            {
                var interfaces = scan.BasicData.NetworkInterfaces;
                if (interfaces == null)
                {
                    continue;
                }

                foreach (var discoveredInterface in interfaces)
                {
                    // Interfaces with no connected devices, no MAC address, or a MAC not processed
                    // in this batch cannot anchor a connection and are skipped.
                    if (discoveredInterface?.ConnectedDevices == null || discoveredInterface.ConnectedDevices.Count == 0
                        || string.IsNullOrWhiteSpace(discoveredInterface.MacAddress)
                        || !localInterfacesByMac.TryGetValue(discoveredInterface.MacAddress, out var localInterface))
                    {
                        continue;
                    }

                    foreach (var connectedDevice in discoveredInterface.ConnectedDevices)
                    {
                        // A device reporting its own MAC as a neighbour would create a self-link,
                        // so that entry is skipped.
                        if (string.IsNullOrWhiteSpace(connectedDevice.MacAddress) || string.Equals(connectedDevice.MacAddress, localInterface.MacAddress, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        // Neighbours unknown both to the batch and to the store are dropped, not
                        // created as placeholder interfaces.
                        var remoteInterface = await ResolveInterfaceByMacAddress(connectedDevice.MacAddress, localInterfacesByMac);
                        if (remoteInterface == null)
                        {
                            continue;
                        }

                        // The pair is passed in discovery order; whether a reversed pair is
                        // treated as the same connection depends on the lookup in the store.
                        await UpsertInterfaceConnection(localInterface.Id, remoteInterface.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a network interface by MAC address, preferring a same-batch interface before querying the persisted store.
        /// </summary>
        /// <param name="macAddress">MAC address to resolve.</param>
        /// <param name="localInterfacesByMac">Interfaces processed during the current sync batch.</param>
        private async Task<NetworkHostInterface> ResolveInterfaceByMacAddress(string macAddress, Dictionary<string, NetworkHostInterface> localInterfacesByMac)
        {
            // The batch dictionary compares case-insensitively, so "AA-BB" and "aa-bb" resolve to
            // the same interface.
            if (localInterfacesByMac.TryGetValue(macAddress, out var localInterface))
            {
                return localInterface;
            }

            return await context.NetworkHostInterfaces.IdentifyHostInterfaceByMacAddress(macAddress);
        }

        /// <summary>
        /// Creates a new interface connection or updates the last-seen timestamp for an existing one.
        /// </summary>
        /// <param name="interfaceId1">First interface ID.</param>
        /// <param name="interfaceId2">Second interface ID.</param>
        private async Task UpsertInterfaceConnection(Guid interfaceId1, Guid interfaceId2)
        {
            var now = DateTime.UtcNow;
            // The lookup runs against the store, so a connection added earlier in this same pass
            // is seen only if that query includes pending additions; otherwise one pair reported
            // twice in one scan may be added twice.
            var existingConnection = await context.NetworkHostInterfaceConnections.GetInterfaceConnection(interfaceId1, interfaceId2);
            if (existingConnection != null)
            {
                // An existing connection keeps its original DiscoveredAt; only LastSeenAt moves
                // forward.
                existingConnection.LastSeenAt = now;
                await context.NetworkHostInterfaceConnections.EditAsync(existingConnection);
                return;
            }

            var connection = new NetworkHostInterfaceConnection
            {
                Id = Guid.NewGuid(),
                NetworkHostInterface1Id = interfaceId1,
                NetworkHostInterface2Id = interfaceId2,
                DiscoveredAt = now,
                LastSeenAt = now
            };

            await context.NetworkHostInterfaceConnections.AddAsync(connection);
        }

        /// <summary>
        /// Creates a new network interface entity from scan data.
        /// </summary>
        /// <param name="source">Device network interface from scan data.</param>
        private NetworkHostInterface CreateNetworkHostInterface(DeviceNetworkInterface source)
        {
            var iface = new NetworkHostInterface
            {
                Id = Guid.NewGuid()
            };

            ApplyScanData(iface, source);
            return iface;
        }
        /// <summary>
        /// Applies scan-derived network and hardware metadata onto a NetworkHost entity.
        /// </summary>
        /// <param name="host">Target host entity.</param>
        /// <param name="scan">Scan result containing basic and SNMP metadata.</param>
        private void ApplyScanData(NetworkHost host, ScanDeviceResult scan)
        {
            host.DNSName = scan.BasicData.DNSName;
            host.IPv4Address = scan.BasicData.IPv4Address?.ToString();
            // The host's network address and mask always come from the scanned network definition,
            // not from the device.
            host.IPv4NetworkAddress = network.Ipv4Address1;
            host.SubnetMask = network.SubnetMask;
            host.MacAddress = scan.BasicData.MacAddress;
            host.ReplyToPingTimeMs = scan.BasicData.ReplyToPingTimeMs;
            host.SNMPName = scan.SNMPData?.Name;
            host.SNMPLocation = scan.SNMPData?.Location;
            host.SNMPDescription = scan.SNMPData?.Description;
            host.SNMPEnabled = scan.BasicData.SNMPEnabled;
            host.WMIEnabled = scan.BasicData.WMIEnabled;
            // The device type is stored as its numeric enum value, so reordering the enum changes
            // the meaning of stored rows.
            host.DeviceType = (int)scan.BasicData.DeviceType;
            host.DeviceTypeConfidencePercent = scan.BasicData.DeviceTypeConfidencePercent;
            host.DeviceTypeRecognitionMethod = scan.BasicData.DeviceTypeRecognitionMethod;
            host.NetworkInterfaceVendor = scan.BasicData.NetworkInterfaceVendor;
        }

        /// <summary>
        /// Applies scan-derived metadata onto a persisted interface entity.
        /// </summary>
        /// <param name="target">Target persisted inteface entity.</param>
        /// <param name="source">Interface data from device scan.</param>
        private void ApplyScanData(NetworkHostInterface target, DeviceNetworkInterface source)
        {
            target.InterfaceIndex = source.InterfaceIndex;
            target.Name = source.Name;
            target.Description = source.Description;
            target.Alias = source.Alias;
            target.IPv4Address = source.IPv4Address;
            // Blank per-interface network address or mask fall back to the scanned network's
            // values, so the stored fields are filled whenever the network definition has them.
            target.IPv4NetworkAddress = string.IsNullOrWhiteSpace(source.IPv4NetworkAddress) ? network.Ipv4Address1 : source.IPv4NetworkAddress;
            target.SubnetMask = string.IsNullOrWhiteSpace(source.SubnetMask) ? network.SubnetMask : source.SubnetMask;
            target.MacAddress = source.MacAddress;
            target.InterfaceType = source.InterfaceType;
            target.MediaType = source.MediaType;
            target.ConnectorType = source.ConnectorType;
            target.Speed = source.Speed;
            target.MaxSpeed = source.MaxSpeed;
            target.DuplexMode = source.DuplexMode;
            target.Mtu = source.Mtu;
            target.AdminStatus = source.AdminStatus;
            target.OperationalStatus = source.OperationalStatus;
            target.IsPhysical = source.IsPhysical;
            target.IsEnabled = source.IsEnabled;
            target.SlotNumber = source.SlotNumber;
            target.SubSlotNumber = source.SubSlotNumber;
            target.PortNumber = source.PortNumber;
            target.Model = source.Model;
            target.Vendor = source.Vendor;
            target.SerialNumber = source.SerialNumber;
        }

        /// <summary>
        /// Removes duplicate hosts based on MAC address and DNS name, considering nulls.
        /// </summary>
        /// <param name="devices">List of network hosts.</param>
        private List<NetworkHost> RemoveDuplicates(IEnumerable<NetworkHost> devices)
        {
            // Hosts are grouped first by MAC, then by DNS name, both case-insensitive; all hosts
            // with a null MAC fall into one group and only the first survives, and likewise for
            // null names.
            return devices
                .GroupBy(h => h.MacAddress, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .GroupBy(h => h.DNSName, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .ToList();
        }
    }
}
