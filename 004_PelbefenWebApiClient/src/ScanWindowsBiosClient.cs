/*
 * Reads BIOS scan records from the ScanWindowsBios route. Each helper sets filter fields on the
 * shared query DTO and then delegates to one of the base class's two GetAllAsync forms. The
 * HttpRequest forms return an ApiResponse, while the parameterless base call returns the bare
 * list.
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
    public class ScanWindowsBiosClient : NewBaseReadClient<ScanWindowsBiosDto, GetScanWindowsBiosListQuery>
    {
        public ScanWindowsBiosClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanWindowsBios") { }


        public Task<ApiResponse<List<ScanWindowsBiosDto>>>
            GetAllAsync(HttpRequest request, List<Guid> organizationStructureIds)
        {
            // The structure filter is stored on the query DTO before the HttpRequest-based listing
            // runs, so it travels with that call.
            this._queryDto.FilterOrganizationalStructures = organizationStructureIds;
            return base.GetAllAsync(request);
        }

        public override Task<ApiResponse<List<ScanWindowsBiosDto>>>
            GetAllAsync(HttpRequest request)
        {
            return base.GetAllAsync(request);
        }
        /// <summary>
        /// Only AgentId is written here; any ScanId left from an earlier GetByScanId call stays on
        /// the query DTO.
        /// </summary>
        public Task<List<ScanWindowsBiosDto>?> GetLastOfAgentAsync(Guid agentId)
        {
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync();
        }

        public Task<List<ScanWindowsBiosDto>?> GetByScanId(Guid scanId)
        {
            // Scan id persists on the query DTO; earlier agent or structure filters are cleared.
            this._queryDto.AgentId = default;
            this._queryDto.FilterOrganizationalStructures = default;
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync();
        }
    }
}
