/*
 * Attribute-definition client bound to the number pair 1 and 9: both list overloads pass this pair
 * to the base overloads, and CreateAsync writes it onto the command before delegating, so callers
 * never supply it.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

public class CIAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
{
    public CIAttributeClient(WebApiClient apiClient)
        : base(apiClient, "api/core/AttributeDefinitions") { }

    public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(HttpRequest request)
    => GetAllAsync(request, 1, 9);

    public override Task<List<AttributeDefinitionDto>> GetAllAsync()
        => GetAllAsync(1, 9);

    public override Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
        // Any Module or BusinessObject the caller set is overwritten, and the passed command
        // object itself is changed.
        o.Module = 1;
        o.BusinessObject = 9;
        return base.CreateAsync(o);
    }
}
