/*
 * Reads video-controller scan records from the ScanWindowsVideoCard route. Each helper writes
 * AgentId, ScanId or structure ids onto the inherited query DTO, then delegates to the base
 * listing, which returns an ApiResponse for HttpRequest calls and a nullable list otherwise.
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
    public class ScanWindowsVideoControllerClient : NewBaseReadClient<ScanWindowsVideoControllerDto, GetScanWindowsVideoControllerListQuery>
    {
        public ScanWindowsVideoControllerClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanWindowsVideoCard") { }

        /// <inheritdoc />
        public override Task<ApiResponse<List<ScanWindowsVideoControllerDto>>> GetAllAsync(HttpRequest request)
        {
            return base.GetAllAsync(request);
        }

        public Task<ApiResponse<List<ScanWindowsVideoControllerDto>>>
            GetAllAsync(HttpRequest request, List<Guid> organizationStructureIds)
        {
            // The structure ids go onto the shared DTO before the HttpRequest listing runs.
            this._queryDto.FilterOrganizationalStructures = organizationStructureIds;
            return base.GetAllAsync(request);
        }

        public Task<List<ScanWindowsVideoControllerDto>?> GetLastOfAgentAsync(Guid agentId)
        {
            // Sets only AgentId; any ScanId from an earlier call stays on the DTO.
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync();
        }

        public Task<List<ScanWindowsVideoControllerDto>?> GetByScanId(Guid scanId)
        {
            // Sets only ScanId; earlier agent or structure values are still sent.
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync();
        }
    }
}
