/*
 * Client for asset vendors and their models under api/AssetManagement/AssetVendors; WithModels
 * adds an expansion to the shared query, and the two reads filter by vendor name.
 */
using Pelbefen.Web.DTO.CMDB.AssetVendor;
using Pelbefen.Web.DTO.CMDB.AssetVendor.Queries;
using Pelbefen.Web.ApiClient.Client;
using Flurl;

namespace Pelbefen.Web.ApiClient;

public class AssetVendorClient : NewBaseClient<AssetVendorDto, Pelbefen.Web.DTO.CMDB.AssetVendor.Commands.CreateAssetVendorCommand, Pelbefen.Web.DTO.CMDB.AssetVendor.Commands.UpdateAssetVendorCommand, GetAssetVendorListQuery>
{
    public AssetVendorClient(WebApiClient client) : base(client, "api/AssetManagement/AssetVendors") { }

    public AssetVendorClient WithModels()
    {
        AddWith(nameof(AssetVendorDto.Models));
        return this;
    }

    public async Task<List<AssetVendorDto>> GetAll(string vendorName)
    {
        // The previous name is restored in finally, so the filter applies only to this request,
        // even when it throws.
        var previousVendorName = _queryDto.VendorName;
        _queryDto.VendorName = vendorName;
        try
        {
            return await _client.GetAsync<List<AssetVendorDto>>(_routeUri.SetQueryParams(_queryDto));
        }
        finally
        {
            _queryDto.VendorName = previousVendorName;
        }
    }

    public async Task<List<AssetVendorModelDto>> GetAllModelsForVendor(string vendorName)
    {
        // A separate query object is used, so the shared query and its expansions are not sent
        // here.
        var query = new GetAssetVendorModelListQuery() { VendorName = vendorName };
        var result = await _client.GetAsync<List<AssetVendorModelDto>>((_routeUri + "/GetAssetVendorModelList").SetQueryParams(query));
        return result.Content;
    }
}
