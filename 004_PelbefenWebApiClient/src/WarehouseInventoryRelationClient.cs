/*
 * Read-only client for warehouse inventory relations at api/warehouses/inventories/relations. Its
 * three list calls share _queryDto and differ in which of OnlyNonAssetProducts,
 * WarehouseInventoryId and WarehouseInventoryLocationId they write before the base GetAllAsync. A
 * last call looks up a relation's product id.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.ApiClient;

public class WarehouseInventoryRelationClient : NewBaseReadClient<WarehouseInventoryRelationDto, GetWarehouseInventoryRelationListQuery>
{
    public WarehouseInventoryRelationClient(WebApiClient apiClient) : base(apiClient, "api/warehouses/inventories/relations")
    {
    }

    public virtual async Task<ApiResponse<List<WarehouseInventoryRelationDto>>> GetAllAsync(HttpRequest request, bool onlyNonAssetProducts = false, Guid? warehouseInventoryId = null)
    {
        // WarehouseInventoryLocationId is not written here, so a location that
        // GetAllForLocationAsync set earlier on this instance is still sent alongside these
        // filters.
        _queryDto.OnlyNonAssetProducts = onlyNonAssetProducts;
        _queryDto.WarehouseInventoryId = warehouseInventoryId;
        return await base.GetAllAsync(request);
    }
    /// <summary>
    /// Sets WarehouseInventoryId and resets OnlyNonAssetProducts and the location filter
    /// from an earlier call.
    /// </summary>
    public virtual async Task<ApiResponse<List<WarehouseInventoryRelationDto>>> GetAllForInventoryAsync(Guid warehouseInventoryId, HttpRequest request)
    {
        _queryDto.OnlyNonAssetProducts = false;
        // Assigning default clears the location to its type's default value: null for a nullable
        // id, or Guid.Empty otherwise.
        _queryDto.WarehouseInventoryLocationId = default;
        _queryDto.WarehouseInventoryId = warehouseInventoryId;
        return await base.GetAllAsync(request);
    }
    /// <summary>
    /// Sets the location filter and resets WarehouseInventoryId and OnlyNonAssetProducts
    /// from an earlier call.
    /// </summary>
    public virtual async Task<ApiResponse<List<WarehouseInventoryRelationDto>>> GetAllForLocationAsync(Guid warehouseInventoryLocationId, HttpRequest request)
    {
        _queryDto.OnlyNonAssetProducts = false;
        _queryDto.WarehouseInventoryId = null;
        _queryDto.WarehouseInventoryLocationId = warehouseInventoryLocationId;
        return await base.GetAllAsync(request);
    }

    public async Task<Guid?> GetWarehouseInventoryRelationProductId(Guid id)
    {
        var query = new GetWarehouseInventoryRelationProductIdQuery();
        query.Id = id;
        // The id goes as a query parameter, and the Guid response is converted to the Guid? return
        // type.
        return await _client.GetAsync<Guid>((this._routeUri + "/GetWarehouseInventoryRelationProductId").SetQueryParams(query).ToString());
    }
}
