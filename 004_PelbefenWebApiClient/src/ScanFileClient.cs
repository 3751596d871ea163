using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Client for the files found by file scans, under "api/AssetManagement/ScanFile". Each method
    /// sets its filter on this instance's query, so the filters stay for later calls.
    /// </summary>
    public class ScanFileClient : NewBaseReadClient<ScanFileDetailDto, GetScanFileListQuery>
    {
        public ScanFileClient(WebApiClient client) : base(client, "api/AssetManagement/ScanFile") { }

        /// <summary>
        /// Files of the latest scans of all agents; a null or empty list leaves out no structure.
        /// </summary>
        public Task<ApiResponse<List<ScanFileDetailDto>>> GetAllLast(HttpRequest request, List<Guid> filterOrganizationStructureIds)
        {
            this._queryDto.FilterOrganizationalStructures = filterOrganizationStructureIds;
            return base.GetAllAsync(request);
        }

        public Task<ApiResponse<List<ScanFileDetailDto>>> GetByScanId(HttpRequest request, Guid scanId)
        {
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync(request);
        }

        public Task<ApiResponse<List<ScanFileDetailDto>>> GetLast(HttpRequest request, Guid agentId)
        {
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync(request);
        }
    }
}
