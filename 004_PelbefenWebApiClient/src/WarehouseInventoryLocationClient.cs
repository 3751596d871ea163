/*
 * Client for inventory locations at api/warehouses/inventory-locations. Its list call combines
 * grid parameters from the incoming request with an optional warehouse filter.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.ApiClient;

public class WarehouseInventoryLocationClient : NewBaseClient<WarehouseInventoryLocationDto, CreateWarehouseInventoryLocationCommand, UpdateWarehouseInventoryLocationCommand, GetWarehouseInventoryLocationListQuery>
{
    public WarehouseInventoryLocationClient(WebApiClient apiClient) : base(apiClient, "api/warehouses/inventory-locations")
    {
    }

    public async Task<ApiResponse<List<WarehouseInventoryLocationListDto>>> GetAllForListAsync(HttpRequest request, Guid? warehouseId = null)
    {
        var query = new GetWarehouseInventoryLocationListQuery();
        // WarehouseId sits on a fresh query object, so this filter is not left on the shared
        // _queryDto for later calls.
        query.WarehouseId = warehouseId;

        var dsRequest = request.GetDataSourceRequestAsQueryParams();

        var queryUrl = _routeUri.SetQueryParams(dsRequest);

        // Data source parameters come first and the query object's properties after, all on the
        // base route, as in api/warehouses/inventory-locations?...&WarehouseId={id}.
        return await _client.GetAsync<List<WarehouseInventoryLocationListDto>>(queryUrl.SetQueryParams(query).ToString());
    }
}
