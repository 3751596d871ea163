/*
 * Builds software-scan requests against the ScanSoftware route, using the inherited query DTO,
 * route and WebApiClient from NewBaseReadClient. Agent lookups write AgentId onto the instance's
 * shared query DTO before delegating to the base list call. The other endpoints build their own
 * request objects or query strings. The DTO's non-null properties are appended to the query string
 * only by the two GetUniqueArps overloads.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class ScanSoftwareClient : NewBaseReadClient<ScanSoftwareDto, GetSoftwareScanListQuery>
    {

        public ScanSoftwareClient(Client.WebApiClient client) : base(client, "api/AgentsInventory/ScanSoftware") { }

        public async Task<List<ScanSoftwareDto>?> GetAllForAgentAsync(Guid agentId)
        {
            // The agent filter is written onto the instance's query DTO, not onto a per-call copy.
            this._queryDto.AgentId = agentId;
            return await base.GetAllAsync();
        }

        /// <summary>
        /// Sends the ids in a POST body rather than in the query string, and returns the endpoint's
        /// Guid-keyed dictionary wrapped in ApiResponse.
        /// </summary>
        public async Task<ApiResponse<Dictionary<Guid, string>>> GetSoftwareScanNames(IList<Guid> softwareScanIds)
        {
            var query = new GetSoftwareScanNamesQuery()
            {
                SoftwareScanIds = softwareScanIds
            };
            var uri = this._routeUri + "/GetSoftwareScanNames";
            return await _client.PostAsync<Dictionary<Guid, string>>(uri, query);
        }

        public Task<ApiResponse<List<UniqueArpDto>>> GetUniqueArps(HttpRequest request)
        {
            string routeUri = this._routeUri;
            // Without a form body, routeUri stays the bare route, so only the query DTO's values
            // are sent.
            if (request.HasFormContentType)
            {
                // Each form key yields its first value or null, and NullValueHandling.Ignore drops
                // nulls. For example, a form with only group=a and page=2 produces
                // "/GetUniqueArps?group=a&page=2".
                var group = request.Form.TryGetValue("group", out var g) ? g.First() : null;
                var page = request.Form.TryGetValue("page", out var p) ? p.First() : null;
                var take = request.Form.TryGetValue("pageSize", out var ps) ? ps.First() : null;
                var sort = request.Form.TryGetValue("sort", out var s) ? s.First() : null;
                var filter = request.Form.TryGetValue("filter", out var f) ? f.First() : null;

                // These values go on a local copy of the route, for this call only.
                routeUri = (this._routeUri + "/GetUniqueArps")
                     .SetQueryParams(new
                     {
                         group,
                         page,
                         pageSize = take,
                         sort,
                         filter
                     }, Flurl.NullValueHandling.Ignore);
            }

            // The query DTO's non-null properties are appended after any form-derived parameters.
            return _client.GetAsync<List<UniqueArpDto>>(routeUri.SetQueryParams(this._queryDto, Flurl.NullValueHandling.Ignore));
        }

        /// <summary>
        /// Missing arguments are left off the query string; for example, page 3 with no pageSize
        /// yields "/GetUniqueArps?page=3".
        /// </summary>
        public async Task<List<UniqueArpDto>?> GetUniqueArps(int? page = null, int? pageSize = null)
        {
            var uri = (this._routeUri + "/GetUniqueArps")
                .SetQueryParams(new
                {
                    page,
                    pageSize
                }, Flurl.NullValueHandling.Ignore);

            var response = await _client.GetAsync<List<UniqueArpDto>>(uri.SetQueryParams(this._queryDto, Flurl.NullValueHandling.Ignore));
            // Only the content is returned, so the caller never sees the ApiResponse status.
            return response.Content;
        }

        public async Task<ApiResponse<List<MobileAgentAppScanDto>>> GetMobileAgentAppScan(Guid scanId, Guid? agentId, string? searchPhrase)
        {
            // A fresh query object is used here, so filters set earlier on the instance's query
            // DTO are not sent; a null agentId or searchPhrase is omitted from the query string.
            GetScanMobileDeviceAppListQuery query = new GetScanMobileDeviceAppListQuery()
            {
                ScanId = scanId,
                AgentId = agentId,
                SearchPhrase = searchPhrase
            };

            var uri = this._routeUri + "/GetMobileAgentAppScan";
            return await _client.GetAsync<List<MobileAgentAppScanDto>>(uri.SetQueryParams(query, Flurl.NullValueHandling.Ignore));
        }


    }
}
