/*
 * Wraps generic API clients for CMDB attribute data. One client limits attribute definitions to
 * the CMDB module and the Asset business object, and the other reads asset CI type form
 * attributes. The With methods add include paths to the instance and return it for chaining. The
 * Get methods set filters on the shared query object before calling the base list fetch, so these
 * settings stay on the client between calls.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Commands;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

public class AssetAttributeClient(WebApiClient client)
    : AttributeDefinitionClient<GetAttributeDefinitionListQuery>(client, "api/core/AttributeDefinitions")
{
    /// <summary>
    /// Fixes the module and business object so callers get only CMDB asset attributes.
    /// </summary>
    public override Task<List<AttributeDefinitionDto>> GetAllAsync()
        => GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset);

    public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
        => GetAllAsync(request, (int)MHModule.CMDB, (int)BusinessObjectType.Asset);

    public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
        // Overwrites any module or business object the caller set, so each created definition
        // belongs to CMDB assets.
        o.Module = (int)MHModule.CMDB;
        o.BusinessObject = (int)BusinessObjectType.Asset;
        return await base.CreateAsync(o);
    }

    public AssetAttributeClient WithDictionaryDefinition()
    {
        AddWith("DictionaryDefinition");
        return this;
    }
}

public class AssetCITypeFormAttributeClient(WebApiClient apiClient)
    : NewBaseClient<AssetCITypeFormAttributeDto, CreateAssetCITypeFormAttributeCommand, UpdateAssetCITypeFormAttributesCommand, GetAssetCITypeFormAttributeListQuery>(apiClient, "api/cmdb/assetciTypeFormAttributes")
{
    public AssetCITypeFormAttributeClient WithAttribute()
    {
        AddWith("Attribute");
        return this;
    }

    public AssetCITypeFormAttributeClient WithAttributeLabel()
    {
        AddWith("Attribute.Label.Entries");
        return this;
    }

    public AssetCITypeFormAttributeClient WithConfigurationItemType()
    {
        AddWith("AssetCIType");
        return this;
    }

    public AssetCITypeFormAttributeClient WithDictionaryDefinition()
    {
        AddWith("DictionaryDefinition");
        return this;
    }

    public AssetCITypeFormAttributeClient WithDefinition()
    {
        // Adds the same "Attribute" include path as WithAttribute.
        AddWith("Attribute");
        return this;
    }

    public async Task<List<AssetCITypeFormAttributeDto>?> GetAllForCITypeAsync(Guid id)
    {
        // Only ciTypeId is set here, so a SystemCode left by an earlier GetBySystemCodeAsync call
        // on this instance stays on the query.
        _queryDto.ciTypeId = id;
        return await base.GetAllAsync();
    }

    public async Task<List<AssetCITypeFormAttributeDto>?> GetBySystemCodeAsync(Guid systemCode)
    {
        // Clears any ciTypeId set by an earlier call so only the system code applies here.
        _queryDto.ciTypeId = default;
        _queryDto.SystemCode = systemCode;
        return await base.GetAllAsync();
    }
}
