/*
 * CRUD client for license types at api/AssetManagement/LicenseTypes, with one extra read of the
 * active list.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Queries;

namespace Pelbefen.Web.ApiClient;

public class LicenseTypeClient(WebApiClient client) : NewBaseClient<
   LicenseTypeDto,
   CreateLicenseTypeCommand,
   UpdateLicenseTypeCommand,
   GetLicenseTypeQuery>(client, "api/AssetManagement/LicenseTypes")
{
    /// <summary>
    /// The optional id is passed to GetActiveLicenseTypeListQuery and sent to GetActiveList; if it
    /// stays at its default of null, it is dropped from the query string.
    /// </summary>
    public async Task<List<LicenseTypeDto>> GetActiveWithSelectedAsync(Guid? licenseTypeId = default)
    {
        var apiQuery = new GetActiveLicenseTypeListQuery(licenseTypeId);
        string queryUrl = _routeUri + $"/GetActiveList";
        var response = await _client.GetAsync<List<LicenseTypeDto>>(queryUrl.SetQueryParams(apiQuery, NullValueHandling.Remove).ToString());
        return response;
    }
}
