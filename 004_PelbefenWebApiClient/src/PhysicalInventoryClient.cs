/*
 * Calls the physical-inventory endpoints. Commands that open, edit and close an inventory, or
 * create, update and remove teams, go to action-named routes. Reads fetch teams, sheet headers,
 * sheet items and grid pages. Each read builds a relative URL with Flurl: where needed it first
 * adds grid paging, sorting and filter values taken from the incoming HttpRequest, then appends
 * the properties of a typed query object. The resulting string goes to the shared WebApiClient.
 * General single-item and list reads come from the inherited read client.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    public class PhysicalInventoryClient : NewBaseReadClient<PhysicalInventoryDto, GetPhysicalInventoryListQuery>
    {
        public PhysicalInventoryClient(WebApiClient apiClient) : base(apiClient, "api/cmdb/PhysicalInventories")
        {
        }
        /// <summary>
        /// All three inventory lifecycle calls use POST, even for editing, and return the untyped
        /// ApiResponse.
        /// </summary>
        public Task<ApiResponse> OpenInventory(OpenNewPhysicalInventoryCommand c)
        {
            return _client.PostAsync($"{_routeUri}/OpenNewInventory", c);
        }
        public Task<ApiResponse> EditInventory(UpdatePhysicalInventoryCommand c)
        {
            return _client.PostAsync($"{_routeUri}/EditInventory", c);
        }
        public Task<ApiResponse> Close(ClosePhysicalInventoryCommand c)
        {
            return _client.PostAsync($"{_routeUri}/CloseInventory", c);
        }
        public async Task<PhysicalInventoryTeamDefinitionDto?> GetTeam(Guid id)
        {
            // The id travels in the path. The query object is created without setting any property
            // before being flattened into the query string.
            var q = new GetPhysicalInventoryTeamDefinitionQuery();
            return await _client.GetAsync<PhysicalInventoryTeamDefinitionDto>($"{_routeUri}/GetTeam/{id}".SetQueryParams(q).ToString());
        }
        public async Task<List<PhysicalInventoryTeamDefinitionDto>?> GetTeamList()
        {
            var q = new GetPhysicalInventoryTeamDefinitionListQuery();
            return await _client.GetAsync<List<PhysicalInventoryTeamDefinitionDto>>($"{_routeUri}/GetTeamDefinitionList".SetQueryParams(q).ToString());
        }
        public async Task<PhysicalInventorySheetHeaderDto?> GetHeader(Guid id)
        {
            var q = new GetPhysicalInventorySheetHeaderQuery();
            return await _client.GetAsync<PhysicalInventorySheetHeaderDto>($"{_routeUri}/GetHeader/{id}".SetQueryParams(q).ToString());
        }
        public async Task<List<PhysicalInventorySheetHeaderDto>?> GetHeaderList(HttpRequest request, Guid? inventoryId)
        {
            var q = new GetPhysicalInventorySheetHeaderListQuery()
            {
                InventoryId = inventoryId
            };
            // Takes the first posted value of each grid field from the request form, or null when
            // the key is absent. For example, a form with page=2 and pageSize=20 yields those two,
            // with group, sort and filter null. The inventory id from q is appended after these.
            var req = $"{_routeUri}/GetHeaderList"
                .SetQueryParams(new
                {
                    group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
                });
            return await _client.GetAsync<List<PhysicalInventorySheetHeaderDto>>(req.SetQueryParams(q).ToString());
        }
        public async Task<List<PhysicalInventorySheetItemDto>?> GetItemList(HttpRequest request, Guid? inventoryHeaderId)
        {
            var q = new GetPhysicalInventorySheetItemListQuery()
            {
                InventoryHeaderId = inventoryHeaderId
            };
            // Same form-to-query mapping as GetHeaderList, followed by the header id filter.
            var req = $"{_routeUri}/GetItemList"
                .SetQueryParams(new
                {
                    group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
                    page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
                    pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
                    sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
                    filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
                });
            return await _client.GetAsync<List<PhysicalInventorySheetItemDto>>(req.SetQueryParams(q).ToString());
        }
        public async Task<List<PhysicalInventorySheetItemGridInlineDto>?> GetItemListForGrid(HttpRequest request, Guid? inventoryHeaderId)
        {
            var q = new GetPhysicalInventorySheetItemGridInlineListQuery()
            {
                InventoryHeaderId = inventoryHeaderId
            };
            // Grid paging values come from the shared request extension instead of being read from
            // the form field by field.
            var req = $"{_routeUri}/GetItemListForGrid"
                .SetQueryParams(request.GetDataSourceRequestAsQueryParams());
            return await _client.GetAsync<List<PhysicalInventorySheetItemGridInlineDto>>(req.SetQueryParams(q).ToString());
        }
        public async Task<ApiResponse> CreateTeam(CreatePhysicalInventoryTeamCommand c)
        {
            return await _client.PostAsync($"{_routeUri}/CreateTeam", c);
        }
        public async Task<ApiResponse> UpdateTeam(UpdatePhysicalInventoryTeamCommand c)
        {
            // Team updates use PUT, unlike EditInventory, which posts.
            return await _client.PutAsync($"{_routeUri}/UpdateTeam", c);
        }
        public async Task<ApiResponse> RemoveTeam(Guid id)
        {
            var response = await _client.DeleteAsync($"{_routeUri}/RemoveTeam/{id}");
            // Marks the response returned by DeleteAsync as a delete action before handing it
            // back.
            response.ActionType = ApiActionType.Delete;
            return response;
        }
        public async Task<ApiResponse<List<PhysicalInventoryDto>>> GetAllForGrid(HttpRequest request, DataSourceRequestQueryParams queryParams)
        {
            var q = new GetPhysicalInventoryForGridListQuery();
            var req = $"{_routeUri}/GetAllForGrid"
                .SetQueryParams(queryParams);
            // customFilters is read from the request's query string, not its form. Every value
            // under that key is passed on as a list, which Flurl writes as one repeated parameter
            // per value.
            if (request.Query.ContainsKey("customFilters"))
            {
                req = req.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
            }
            // The properties of q are added last, after the grid parameters and any custom
            // filters.
            return await _client.GetAsync<List<PhysicalInventoryDto>>(req.SetQueryParams(q).ToString());
        }
    }
}
