/*
 * Reads network-adapter scan records from the ScanWindowsNetworkAdapter route. Every helper
 * changes the inherited query DTO and then delegates to a base GetAllAsync. That is the
 * HttpRequest form when a request is supplied and the parameterless form for agent and scan
 * lookups.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class ScanWindowsNetworkAdapterClient : NewBaseReadClient<ScanWindowsNetworkAdapterDto, GetScanWindowsNetworkAdapterListQuery>
    {
        public ScanWindowsNetworkAdapterClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanWindowsNetworkAdapter") { }

        public Task<ApiResponse<List<ScanWindowsNetworkAdapterDto>>>
            GetAllAsync(HttpRequest request, List<Guid>organizationStructureIds)
        {
            // The structure ids are placed on the shared query DTO before the base HttpRequest
            // listing runs.
            this._queryDto.FilterOrganizationalStructures = organizationStructureIds;
            return base.GetAllAsync(request);
        }

        /// <inheritdoc />
        public override Task<ApiResponse<List<ScanWindowsNetworkAdapterDto>>> GetAllAsync(HttpRequest request)
        {
            return base.GetAllAsync(request);
        }

        public Task<List<ScanWindowsNetworkAdapterDto>?>
            GetLastOfAgentAsync(Guid agentId)
        {
            // Only AgentId is assigned; values already on the DTO from previous calls are sent as
            // well.
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync();
        }

        public Task<List<ScanWindowsNetworkAdapterDto>?>
            GetByScanId(Guid scanId)
        {
            // Only ScanId is assigned; an AgentId or structure filter left by earlier calls
            // remains.
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync();
        }
    }
}
