/*
 * Client for asset states under api/cmdb/AssetStates, adding a read that sets the include-disabled
 * flag on the shared query object before the inherited list request.
 */
using Pelbefen.Web.DTO.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState.Commands;
using Pelbefen.Web.DTO.CMDB.AssetState.Queries;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Flurl;

namespace Pelbefen.Web.ApiClient;

public class AssetStateClient : NewBaseClient<AssetStateDto, CreateAssetStateCommand, UpdateAssetStateCommand, GetAssetStateListQuery>
{
    public AssetStateClient(WebApiClient client) : base(client, "api/cmdb/AssetStates") { }

    public async Task<List<AssetStateDto>> GetAllAsync(bool includeDiabled)
    {
        _queryDto.includeDisabled = includeDiabled;
        return await base.GetAllAsync();
    }
}
