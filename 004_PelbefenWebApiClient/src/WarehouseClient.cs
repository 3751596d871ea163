/*
 * Client for warehouses at api/warehouses, with one extra call that asks for the default warehouse
 * id.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.ApiClient;

public class WarehouseClient : NewBaseClient<WarehouseDto, CreateWarehouseCommand, UpdateWarehouseCommand, GetWarehouseListQuery>
{
    public WarehouseClient(WebApiClient apiClient) : base(apiClient, "api/warehouses")
    {
    }

    public async Task<Guid?> GetDefaultWarehouseId()
    {
        var query = new GetDefaultWarehouseIdQuery();
        // The query object has no properties set. The awaited response has to convert implicitly
        // to Guid? to become the return value.
        return await _client.GetAsync<Guid?>((this._routeUri + "/GetDefaultWarehouseId").SetQueryParams(query).ToString());
    }
    
}
