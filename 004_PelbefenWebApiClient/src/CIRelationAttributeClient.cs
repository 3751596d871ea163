/*
 * Attribute-definition client on the same "api/core/AttributeDefinitions" route, bound to the pair
 * 1 and 10. The list overloads pass this pair through, and CreateAsync writes it onto the command,
 * so only these numbers decide which definitions are listed or created.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

public class CIRelationAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
{
    public CIRelationAttributeClient(WebApiClient apiClient)
        : base(apiClient, "api/core/AttributeDefinitions") { }

    public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
    => GetAllAsync(request, 1, 10);

    public override Task<List<AttributeDefinitionDto>> GetAllAsync()
        => GetAllAsync(1, 10);

    public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
        // The caller's values are discarded; the command is changed in place before the base
        // create runs.
        o.Module = 1;
        o.BusinessObject = 10;
        return await base.CreateAsync(o);
    }
}
