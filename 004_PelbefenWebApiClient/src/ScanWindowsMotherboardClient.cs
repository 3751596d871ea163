/*
 * Reads motherboard scan records from the ScanWindowsMotherboard route. Filter values are written
 * onto the inherited query DTO, and the work is then handed to the base listing, either the
 * HttpRequest form returning an ApiResponse or the parameterless form returning a nullable list.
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
    public class ScanWindowsMotherboardClient : NewBaseReadClient<ScanWindowsMotherboardDto, GetScanWindowsMotherboardListQuery>
    {
        public ScanWindowsMotherboardClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanWindowsMotherboard") { }


        public Task<ApiResponse<List<ScanWindowsMotherboardDto>>>
            GetAllAsync(HttpRequest request, List<Guid>organizationStructureIds)
        {
            // The structure ids go onto the shared query DTO before the base listing is called.
            this._queryDto.FilterOrganizationalStructures = organizationStructureIds;
            return base.GetAllAsync(request);
        }

        /// <inheritdoc />
        public override Task<ApiResponse<List<ScanWindowsMotherboardDto>>> GetAllAsync(HttpRequest request)
        {
            return base.GetAllAsync(request);
        }

        public Task<List<ScanWindowsMotherboardDto>?> GetLastOfAgentAsync(Guid agentId)
        {
            // Sets only AgentId; a ScanId from an earlier call stays on the DTO.
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync();
        }

        public Task<List<ScanWindowsMotherboardDto>?> GetByScanId(Guid scanId)
        {
            // Sets only ScanId; earlier agent or structure values are left in place.
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync();
        }
    }
}
