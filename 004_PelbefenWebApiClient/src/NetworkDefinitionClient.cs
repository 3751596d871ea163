/*
 * Client for network definitions at api/settings/networkdefinitions. It adds a list-shaped fetch
 * to the generic base operations.
 */
using Flurl;

using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

public class NetworkDefinitionClient : NewBaseClient<
    NetworkDefinitionDto,
    CreateNetworkDefinitionCommand,
    UpdateNetworkDefinitionCommand,
    GetNetworkDefinitionsListQuery>
{

    public NetworkDefinitionClient(WebApiClient client) : base(client, "api/settings/networkdefinitions") { }

    public async Task<List<NetworkDefinitionListDto>> GetAllForListAsync()
    {
        // The query object is created empty, so only its default property values reach the query
        // string.
        GetNetworkDefinitionsListInlineListQuery query = new GetNetworkDefinitionsListInlineListQuery();
        var url = $"{this._routeUri}/GetAllForList";
        // Serializes the query object onto the GetAllForList route and reads the list DTOs.
        return await _client.GetAsync<List<NetworkDefinitionListDto>>(url.SetQueryParams(query).ToString());
    }
}
