/*
 * Attribute-definition client scoped to the CMDB module and the LocationStructure business object.
 * Both list reads and the create are overridden to supply these two codes, cast to int, to the
 * shared api/core/AttributeDefinitions endpoint.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;

using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient;


public class LocationStructureAttributeClient(WebApiClient client) : AttributeDefinitionClient<
    GetAttributeDefinitionListQuery>(client, "api/core/AttributeDefinitions")
{
    /// <summary>
    /// Calls the base overload with the CMDB and LocationStructure codes, so callers need not pass
    /// them.
    /// </summary>
    public override Task<List<AttributeDefinitionDto>> GetAllAsync()
    {
        return GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.LocationStructure);
    }

    public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
    {
        return GetAllAsync(request, (int)MHModule.CMDB, (int)BusinessObjectType.LocationStructure);
    }
    /// <summary>
    /// Writes Module and BusinessObject onto the caller's command, replacing anything set there,
    /// before the base create sends it.
    /// </summary>
    public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
        o.Module = (int)MHModule.CMDB;
        o.BusinessObject = (int)BusinessObjectType.LocationStructure;
        return await base.CreateAsync(o);
    }
}
