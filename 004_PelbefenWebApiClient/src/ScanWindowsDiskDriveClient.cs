/*
 * Reads disk-drive scan records from the ScanWindowsDiskDrive route by setting fields on the
 * inherited query DTO and delegating to the base listing calls. The overload that takes structure
 * ids wraps the HttpRequest form, and the agent and scan lookups use the parameterless base call.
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
    public class ScanWindowsDiskDriveClient : NewBaseReadClient<ScanWindowsDiskDriveDto, GetScanWindowsDiskDriveListQuery>
    {
        public ScanWindowsDiskDriveClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanWindowsDiskDrive") { }


        /// <inheritdoc />
        public override Task<ApiResponse<List<ScanWindowsDiskDriveDto>>>
            GetAllAsync(HttpRequest request)
        {
            return base.GetAllAsync(request);
        }

        public Task<ApiResponse<List<ScanWindowsDiskDriveDto>>>
            GetAllAsync(HttpRequest request, List<Guid> organizationStructureIds)
        {
            // The structure ids are stored on the shared query DTO before delegating.
            this._queryDto.FilterOrganizationalStructures = organizationStructureIds;
            return base.GetAllAsync(request);
        }

        public Task<List<ScanWindowsDiskDriveDto>?>
            GetLastOfAgentAsync(Guid agentId)
        {
            // Only AgentId changes; other fields already on the query DTO are sent as they are.
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync();
        }

        public Task<List<ScanWindowsDiskDriveDto>?> GetByScanId(Guid scanId)
        {
            // Sets only ScanId, leaving any AgentId or structure filter from earlier calls on the
            // DTO in place.
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync();
        }
    }
}
