/*
 * Restricts the shared attribute definition client to the fixed Module/BusinessObject pair 2 and
 * 12. Both list overloads pass that pair to the filtered base overloads, and creation stamps it
 * onto the command.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// API client for Contacts's attributeDefinitions (which are actually AttributeDefinitions with a contact specific filter)
/// </summary>
public class ContactAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
{
    public ContactAttributeClient(WebApiClient apiClient) : base(apiClient, "api/core/AttributeDefinitions")
    {
    }

    public override Task<List<AttributeDefinitionDto>> GetAllAsync() => GetAllAsync(2, 12);
	public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(Microsoft.AspNetCore.Http.HttpRequest request) => GetAllAsync(request, 2, 12);
	
    public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
        // Any Module or BusinessObject set by the caller is overwritten, so created definitions
        // always get this pair.
        o.Module = 2;
        o.BusinessObject = 12;
        return await base.CreateAsync(o);
    }
}
