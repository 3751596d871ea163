/*
 * Binds the asset state DTO, its create and update commands and its list query to
 * api/cmdb/PhysicalInventoryAssetStates. The class adds only a constructor, so all other behavior
 * comes from the generic base client.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands;

namespace Pelbefen.Web.ApiClient
{
    public class PhysicalInventoryAssetStateClient : NewBaseClient<PhysicalInventoryAssetStateDto, CreatePhysicalInventoryAssetStateCommand, UpdatePhysicalInventoryAssetStateCommand, GetPhysicalInventoryAssetStateListQuery>
    {
        public PhysicalInventoryAssetStateClient(WebApiClient client) : base(client, "api/cmdb/PhysicalInventoryAssetStates")
        {
        }
    }
}
