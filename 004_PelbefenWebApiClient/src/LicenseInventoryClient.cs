/*
 * Client for license inventory records at api/AssetManagement/LicenseInventories, where the
 * inherited create takes an InventoryLicensesCommand. It also posts person and asset assignments,
 * builds the grid query from request parameters, custom filters and includes registered on
 * _queryDto, and fetches an inventory's name by id.
 */
using Flurl;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries;

using AutoMapper;
using Microsoft.AspNetCore.Http;
namespace Pelbefen.Web.ApiClient;

public class LicenseInventoryClient(WebApiClient client) : NewBaseClient<
   LicenseInventoryDto,
   InventoryLicensesCommand,
   UpdateLicenseInventoryCommand,
   GetLicenseInventoryListQuery>(client, "api/AssetManagement/LicenseInventories")
{
    /// <summary>
    /// AppendPathSegment adds AssignLicenseToPerson as a path segment on the base route, and the
    /// response carries no typed content.
    /// </summary>
    public Task<ApiResponse> AssignLicenseToPerson(AssignLicenseToPersonCommand c)
        => _client.PostAsync(requestUri: _routeUri.AppendPathSegment("AssignLicenseToPerson"), c);

    public Task<ApiResponse> AssignLicenseToAsset(AssignLicenseToAssetCommand c)
    => _client.PostAsync(requestUri: _routeUri.AppendPathSegment("AssignLicenseToAsset"), c);

    public async Task<ApiResponse<List<LicenseInventoryGridInlineDto>>> GetAllForGrid(HttpRequest request, DataSourceRequestQueryParams queryParams)
    {
        // Includes registered on _queryDto through AddWith are copied into the grid query, and a
        // null With list means none are copied.
        var query = new GetLicenseInventoryGridInlineListQuery();
        if (_queryDto.With != null)
            _queryDto.With.ForEach(x => query.AddWith(x));

        var url = (_routeUri + $"/GetAllForGrid").SetQueryParams(queryParams, Flurl.NullValueHandling.Remove);

        if (request.Query.ContainsKey("customFilters"))
        {
            // Every customFilters value from the incoming query is passed on as a list, so several
            // values become repeated customFilters parameters.
            url = url.SetQueryParam("customFilters", request.Query["customFilters"].ToList(), Flurl.NullValueHandling.Remove);
        }
        // The grid query is applied last, after queryParams and customFilters.
        var query1 = url.SetQueryParams(query, Flurl.NullValueHandling.Remove);
        var response = await _client.GetAsync<List<LicenseInventoryGridInlineDto>>(query1.ToString());
        return response;
    }

    public async Task<string> GetLicenseInventoryNameById(Guid id)
    {
        var query = new GetLicenseInventoryNameByIdQuery();
        query.LicenseInventoryId = id;
        string queryUrl =_routeUri+$"/GetLicenseInventoryNameById";
        // Only Content, the name string, is returned, without the status.
        var response = await _client.GetAsync<string>(queryUrl.SetQueryParams(query, Flurl.NullValueHandling.Remove));
        return response.Content;
    }
}
