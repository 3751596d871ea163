/*
 * Overrides both list reads and the create so that each forwards to the base
 * AttributeDefinitionClient with the AssetManagement and LicenseInventory codes cast to int.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Attribute definitions share one endpoint for every module; this client pins the asset-management module
/// and the LicenseInventory business object.
/// </summary>
public class LicenseInventoryAttributeClient(WebApiClient client) : AttributeDefinitionClient<
    GetAttributeDefinitionListQuery>(client, "api/core/AttributeDefinitions")
{
    /// <summary>
    /// Forwards to the base overload that takes module and business-object codes, so callers never
    /// pass them.
    /// </summary>
    public override Task<List<AttributeDefinitionDto>> GetAllAsync()
    {
        return GetAllAsync((int)MHModule.AssetManagement, (int)BusinessObjectType.LicenseInventory);
    }

    public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
    {
        return GetAllAsync(request, (int)MHModule.AssetManagement, (int)BusinessObjectType.LicenseInventory);
    }
    /// <summary>
    /// Module and BusinessObject are overwritten on the caller's command before the base create
    /// runs, so any values the caller set there are replaced.
    /// </summary>
    public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
        o.Module = (int)MHModule.AssetManagement;
        o.BusinessObject = (int)BusinessObjectType.LicenseInventory;
        return await base.CreateAsync(o);
    }
}
