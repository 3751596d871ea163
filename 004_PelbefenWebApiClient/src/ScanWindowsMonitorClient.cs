/*
 * Reads monitor scan records from the ScanWindowsMonitor route. The helpers set AgentId, ScanId or
 * structure ids on the inherited query DTO and then call either the base HttpRequest listing,
 * which returns an ApiResponse, or the parameterless listing, which returns a nullable list.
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
    public class ScanWindowsMonitorClient : NewBaseReadClient<ScanWindowsMonitorDto, GetScanWindowsMonitorListQuery>
    {
        public ScanWindowsMonitorClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanWindowsMonitor") { }


        /// <inheritdoc />
        public override Task<ApiResponse<List<ScanWindowsMonitorDto>>> GetAllAsync(HttpRequest request)
        {
            return base.GetAllAsync(request);
        }


        public  Task<List<ScanWindowsMonitorDto>?> GetLastOfAgentAsync(Guid agentId)
        {
            // Only AgentId is written; fields set by earlier calls on this instance remain on the
            // DTO.
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync();
        }

        public Task<ApiResponse<List<ScanWindowsMonitorDto>>>
            GetAllAsync(HttpRequest request, List<Guid>organizationStructureIds)
        {
            // The structure filter is stored before the base HttpRequest listing runs.
            this._queryDto.FilterOrganizationalStructures = organizationStructureIds;
            return base.GetAllAsync(request);
        }

        public Task<List<ScanWindowsMonitorDto>?> GetByScanId(Guid scanId)
        {
            // Sets only ScanId, so any earlier agent or structure filter is still sent.
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync();
        }
    }
}
