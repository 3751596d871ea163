using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Client for managing CIRelationType API operations.
/// </summary>
public class CIRelationTypesClient(WebApiClient apiClient)
    : NewBaseClient<
        CIRelationTypeDto,
        CreateCIRelationTypeCommand,
        UpdateCIRelationTypeCommand,
        GetCIRelationTypesListQuery>(apiClient, "api/cmdb/cirelationtypes")
{
    /// <summary>
    /// Retrieves all possible relations for a specific ConfigurationItem (CI).
    /// </summary>
    /// <param name="configurationItemId">The CI identifier.</param>
    /// <returns>List of possible CI relation types.</returns>
    public async Task<List<CIRelationTypeDto>> GetPossibleRelationsForConfigurationItem(Guid configurationItemId)
        => await _client.GetAsync<List<CIRelationTypeDto>>(_routeUri
            .AppendPathSegment("PossibleRelationsForConfigurationItem")
            .SetQueryParam("configurationItemId", configurationItemId));

    /// <summary>
    /// Gets all CI relation types where the specified SystemAssetCiType code is allowed.
    /// </summary>
    /// <param name="systemAssetCiTypeCode">The SystemAssetCiType code (Guid).</param>
    /// <returns>List of matching CI relation types.</returns>
    public Task<List<CIRelationTypeDto>> GetAllWithSystemAssetCiTypeAsync(Guid systemAssetCiTypeCode)
    {
        // Sets the code on the shared _queryDto field, so the value stays for later calls on this
        // client that use _queryDto.
        _queryDto.SystemAssetCiTypeCode = systemAssetCiTypeCode;
        // Calls base.GetAllAsync, which builds its query from _queryDto, so the field must be set
        // before this call.
        return base.GetAllAsync();
    }
}
