/*
 * Reads software scan program entries through a generic read client. The list methods set ScanId
 * or AgentId on the base class's shared _queryDto and then call its GetAllAsync, so a filter set
 * by one call remains for later calls on the same instance. The grouped-count methods build a
 * fresh query on each call and fetch through the wrapped client.
 */
using Flurl;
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
    /// Client for the programs found by software scans, under "api/AgentsInventory/ScanARP".
    /// </summary>
    public class ScanARPClient : NewBaseReadClient<ScanArpDto, GetScanArpListQuery>
    {
        public ScanARPClient(WebApiClient client) : base(client, "api/AgentsInventory/ScanARP") { }

        /// <summary>
        /// Grid page of the programs of one scan; the scan id stays on this instance's query.
        /// </summary>
        public Task<ApiResponse<List<ScanArpDto>>> GetByScanId(HttpRequest request, Guid scanId)
        {
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync(request);
        }

        /// <summary>
        /// Grid page of the programs of the agent's latest scan.
        /// </summary>
        public Task<ApiResponse<List<ScanArpDto>>> GetLast(HttpRequest request, Guid agentId)
        {
            this._queryDto.AgentId = agentId;
            return base.GetAllAsync(request);
        }

        /// <summary>
        /// This overload takes no HttpRequest; it calls the parameterless base GetAllAsync and
        /// returns the bare list rather than an ApiResponse.
        /// </summary>
        public Task<List<ScanArpDto>> GetByScanId(Guid scanId)
        {
            this._queryDto.ScanId = scanId;
            return base.GetAllAsync();
        }

        public async Task<ApiResponse<List<ARPApplicationCountDto>>> GetARPApplicationGroupedList()
        {
            // Flurl writes the query object's properties as query parameters;
            // NullValueHandling.Remove drops the null ones, so an all-null query adds nothing.
            var uri = (_routeUri + "/GetARPApplicationGroupedList")
                .SetQueryParams(new GetARPApplicationGroupedListQuery(), NullValueHandling.Remove);
            return await _client.GetAsync<List<ARPApplicationCountDto>>(uri.ToString());
        }

        public async Task<ApiResponse<List<ARPApplicationWithVersionCountDto>>> GetARPApplicationWithVersionGroupedList(string applicationName)
        {
            // A null applicationName is left out of the query string by the Remove option rather
            // than being sent empty.
            var query = new GetARPApplicationWithVersionGroupedListQuery()
            {
                ApplicationName = applicationName
            };
            var uri = (_routeUri + "/GetARPApplicationWithVersionGroupedList")
                .SetQueryParams(query, NullValueHandling.Remove);
            return await _client.GetAsync<List<ARPApplicationWithVersionCountDto>>(uri.ToString());
        }
    }
}
