/*
 * Read-only client for virtual networks at api/Virtualization/VNetworks. Like the data store
 * client, it has a list filtered by element and a lookup by identification key.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Virtualization;
using Pelbefen.Web.DTO.Virtualization.Queries;
using System.Net.Http;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.Web.ApiClient;
public class VNetworkClient : NewBaseReadClient<VNetworkDto, GetVNetworkListQuery>
{
    public VNetworkClient(WebApiClient client) : base(client, "api/Virtualization/VNetworks")
    {
    }
    public Task<ApiResponse<List<VNetworkDto>>> GetAllAsync(HttpRequest request, Guid? vIElementId = null)
    {
        // This is written on every call, so a null vIElementId overwrites an element id that an
        // earlier call left on the shared _queryDto.
        _queryDto.VIElementId = vIElementId;
        return base.GetAllAsync(request);
    }

    public async Task<VNetworkDto> GetVNetworkByIdentificationKey(string key)
    {
        GetVNetworkByIdentificationKeyQuery query = new GetVNetworkByIdentificationKeyQuery() { IdentificationKey = key };

        // IdentificationKey goes into the query string, and only the response Content is returned.
        ApiResponse<VNetworkDto> response = await _client.GetAsync<VNetworkDto>((_routeUri + "/GetVNetworkByIdentificationKey").SetQueryParams(query).ToString());
        return response.Content;
    }
}
