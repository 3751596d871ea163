/*
 * Read-only client for warehouse inventories at api/warehouses/inventories. It adds warehouse and
 * non-asset filters to the list call and can look up an inventory entry's product id.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.ApiClient;

public class WarehouseInventoryClient : NewBaseReadClient<WarehouseInventoryListDto, GetWarehouseInventoryListQuery>
{
    public WarehouseInventoryClient(WebApiClient apiClient) : base(apiClient, "api/warehouses/inventories")
    {
    }

    public virtual async Task<ApiResponse<List<WarehouseInventoryListDto>>> GetAllAsync(HttpRequest request, Guid? warehouseId = null, bool onlyNonAssetProducts = false)
    {
        // Both filters are written on every call, so defaults overwrite earlier values. A null
        // warehouseId and a false onlyNonAssetProducts are sent even if a prior call set something
        // else.
        _queryDto.WarehouseId = warehouseId;
        _queryDto.OnlyNonAssetProducts = onlyNonAssetProducts;
        return await base.GetAllAsync(request);
    }

    public async Task<Guid?> GetWarehouseInventoryProductId(Guid id)
    {
        var query = new GetWarehouseInventoryProductIdQuery();
        query.Id = id;
        // The value is requested as Guid and converted to the Guid? return type.
        return await _client.GetAsync<Guid>((this._routeUri + "/GetWarehouseInventoryProductId").SetQueryParams(query).ToString());
    }
}
