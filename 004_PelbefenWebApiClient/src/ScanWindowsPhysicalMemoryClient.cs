/*
 * Reads physical-memory scan records from the ScanWindowsPhysicalMemory route. Each helper adjusts
 * the inherited query DTO and then calls the base listing, either with the HttpRequest, returning
 * an ApiResponse, or without it, returning a nullable list.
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
    public class ScanWindowsPhysicalMemoryClient : NewBaseReadClient<ScanWindowsPhysicalMemoryDto, GetScanWindowsPhysicalMemoryListQuery>
    {
        public ScanWindowsPhysicalMemoryClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanWindowsPhysicalMemory") { }

        public Task<ApiResponse<List<ScanWindowsPhysicalMemoryDto>>>
            GetAllAsync(HttpRequest request, List<Guid>organizationStructureIds)
        {
            // The structure ids are written onto the shared DTO before the base HttpRequest
            // listing runs.
            this._queryDto.FilterOrganizationalStructures = organizationStructureIds;
            return base.GetAllAsync(request);
        }

        /// <inheritdoc />
        public override Task<ApiResponse<List<ScanWindowsPhysicalMemoryDto>>> GetAllAsync(HttpRequest request)
        {
            return base.GetAllAsync(request);
        }

        public async Task<List<ScanWindowsPhysicalMemoryDto>?> GetLastOfAgentAsync(Guid agentId)
        {
            // Only AgentId is assigned; this method awaits the base call instead of returning its
            // task directly.
            this._queryDto.AgentId = agentId;
            return await base.GetAllAsync();
        }

        public Task<List<ScanWindowsPhysicalMemoryDto>?> GetByScanId(Guid scanId)
        {
            // Only ScanId is assigned; an earlier AgentId or structure filter stays on the DTO.
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync();
        }
    }
}
