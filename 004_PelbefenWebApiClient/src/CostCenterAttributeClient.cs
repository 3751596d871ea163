/*
 * Uses the same pattern as the contact attribute client but with the fixed pair 2 and 3. Both list
 * overloads delegate to the filtered base overloads with that pair, and CreateAsync forces it onto
 * every new definition.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// API client for CostCenter's attributeDefinitions (which are actually AttributeDefinitions with a CostCenter specific filter)
/// </summary>
public class CostCenterAttributeClient : AttributeDefinitionClient<GetAttributeDefinitionListQuery>
{
    public CostCenterAttributeClient(WebApiClient apiClient) : base(apiClient, "api/core/AttributeDefinitions")
	{
	}

	public override Task<List<AttributeDefinitionDto>> GetAllAsync() => GetAllAsync(2, 3);
	public override Task<ApiResponse<List<AttributeDefinitionDto>>> GetAllAsync(Microsoft.AspNetCore.Http.HttpRequest request) => GetAllAsync(request, 2, 3);

    public override async Task<ApiResponse<AttributeDefinitionDto>> CreateAsync(CreateAttributeDefinitionCommand o)
    {
		// Overwriting these before the base call stops caller-supplied values from placing the
		// definition under another pair.
		o.Module = 2;
		o.BusinessObject = 3;
		return await base.CreateAsync(o);
    }
}
