/*
 * Reads hardware scans through a generic read client. WithScanItems and WithNetworkHost pass names
 * to AddWith and return the same instance, so they can be chained before a read. The two GetAll
 * methods set an id on the base's shared _queryDto before calling GetAllAsync, and the id stays
 * set for later reads. The mobile methods build a fresh query on each call for their own
 * sub-routes.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.CMDB.ScanWindows.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Client for whole hardware scans, under "api/cmdb/ScanWindows".
    /// </summary>
    public class ScanHardwareClient : NewBaseReadClient<ScanWindowsHardwareDto, GetScanWindowsHardwareListQuery>
    {
        public ScanHardwareClient(WebApiClient client) : base(client, "api/cmdb/ScanWindows") { }

        /// <summary>
        /// Reads include the scanned components of each scan.
        /// </summary>
        public ScanHardwareClient WithScanItems()
        {
            // Nine component names go to AddWith in turn; returning this lets a caller chain, e.g.
            // client.WithScanItems().WithNetworkHost().GetAllForAgentAsync(agentId).
            AddWith("Processors");
            AddWith("OperatingSystems");
            AddWith("PhysicalMemory");
            AddWith("Bios");
            AddWith("DiskDrives");
            AddWith("Motherboard");
            AddWith("NetworkAdapters");
            AddWith("VideoControllers");
            AddWith("Monitors");
            return this;
        }

        public ScanHardwareClient WithNetworkHost()
        {
            AddWith("NetworkHost");
            return this;
        }

        public Task<List<ScanWindowsHardwareDto>> GetAllForNetworkHostAsync(Guid networkHostId)
        {
            // NetworkHostId stays set on the shared query after this call, and any AgentId set
            // earlier is not cleared either.
            this._queryDto.NetworkHostId = networkHostId;
            return base.GetAllAsync();
        }

        /// <summary>
        /// The agent's scans, newest first.
        /// </summary>
        public Task<List<ScanWindowsHardwareDto>> GetAllForAgentAsync(Guid agentId)
        {
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync();
        }

        /// <summary>
        /// Hardware scan of a mobile device: the given scan, or the device's scans when scanId is
        /// null.
        /// </summary>
        public async Task<List<MobileAgentHardwareScanDto>> GetMobileAgentHardwareScanList(Guid? scanId, Guid? id)
        {
            // ScanId and AgentId can both be null, and NullValueHandling.Remove leaves a null one
            // out of the query string; for example, with scanId null and id set, only AgentId is
            // sent.
            var query = new GetScanMobileDeviceHardwareListQuery()
            {
                ScanId = scanId,
                AgentId = id
            };
            var uri = (_routeUri + "/GetMobileAgentHardwareScanList").SetQueryParams(query, NullValueHandling.Remove);
            return await _client.GetAsync<List<MobileAgentHardwareScanDto>>(uri.ToString());
        }

        public async Task<List<MobileAgentHardwareSIMScanDto>> GetMobileAgentHardwareSIMScanList(Guid? scanId, Guid? id)
        {
            // Follows the same pattern as the hardware list above, with the SIM query type and its
            // own sub-route.
            var query = new GetScanMobileDeviceHardwareSIMListQuery()
            {
                ScanId = scanId,
                AgentId = id
            };
            var uri = (_routeUri + "/GetMobileAgentHardwareSIMScanList").SetQueryParams(query, NullValueHandling.Remove);
            return await _client.GetAsync<List<MobileAgentHardwareSIMScanDto>>(uri.ToString());
        }
    }
}
