/*
 * Read-only client for virtual data stores at api/Virtualization/VDataStores. It offers a list
 * call filtered by infrastructure element and a lookup of one store by its identification key.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Virtualization;
using Pelbefen.Web.DTO.Virtualization.Queries;
using System.Net.Http;
using static System.Net.Mime.MediaTypeNames;

namespace Pelbefen.Web.ApiClient;
public class VDataStoreClient : NewBaseReadClient<VDataStoreDto, GetVDataStoreListQuery>
{
    public VDataStoreClient(WebApiClient client) : base(client, "api/Virtualization/VDataStores")
    {
    }
    public Task<ApiResponse<List<VDataStoreDto>>> GetAllAsync(HttpRequest request, Guid? vIElementId = null)
    {
        // This is written on every call, so a null vIElementId overwrites an element id that an
        // earlier call left on the shared _queryDto.
        _queryDto.VIElementId = vIElementId;
        return base.GetAllAsync(request);
    }

    public async Task<VDataStoreDto> GetVDataStoreByIdentificationKey(string key)
    {
        GetVDataStoreByIdentificationKeyQuery query = new GetVDataStoreByIdentificationKeyQuery() { IdentificationKey = key };

        // The key travels as a query parameter taken from the query object's IdentificationKey
        // property. Only the response Content is returned.
        ApiResponse<VDataStoreDto> response = await _client.GetAsync<VDataStoreDto>((_routeUri + "/GetVDataStoreByIdentificationKey").SetQueryParams(query).ToString());
        return response.Content;
    }
}
