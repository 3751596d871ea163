/*
 * Client for cost centers on api/core/costcenters. The With* methods add related data to load and
 * return the instance for chaining. Each GetAllRelatedTo* helper sets one filter on the instance's
 * _queryDto before calling the base list, so filters persist across calls on a reused instance.
 * GetAllForListAsync targets a separate list endpoint, taking its paging from a posted form.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.CostCenter.Commands;
using Pelbefen.Web.DTO.Core.CostCenter.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// CostCenter client 
/// </summary>
public class CostCenterClient : NewBaseClient<CostCenterDto, CreateCostCenterCommand, UpdateCostCenterCommand, GetCostCenterListQuery>
{
    public CostCenterClient(WebApiClient client)
        : base(client, "api/core/costcenters")
    {
    }
    public CostCenterClient WithAttributeValues()
    {
        AddWith("AttributeValues");
        AddWith("AttributeValues.Attribute");
		return this;
	}
    public CostCenterClient WithFileAttachments()
	{
		AddWith("FileAttachments");
		return this;
	}

	public async Task<List<CostCenterDto>> GetAllRelatedToDocument(Guid id)
    {
        _queryDto.DocumentId = id;
        return await base.GetAllAsync();
    }
    public async Task<List<CostCenterDto>> GetAllRelatedToIssue(Guid id, Guid? contextId)
    {
        _queryDto.AssignedToIssueId = id;
        _queryDto.AssignedToIssueContextId = contextId;
        return await base.GetAllAsync();
    }
    public async Task<List<CostCenterDto>> GetAllRelatedToOrganization(Guid id)
    {
        _queryDto.OrganizationId = id;
        return await base.GetAllAsync();
    }

    public async Task<ApiResponse<List<DTO.Core.CostCenter.CostCenterListInlineDto>>> GetAllForListAsync(Microsoft.AspNetCore.Http.HttpRequest request)
    {
        var q = new GetCostCenterListInlineListQuery();
        
        string uri = _routeUri + "/GetAllForList";
        // Request.Form is read unconditionally, so the request must carry form content. Each grid
        // field gives its first value, and missing ones are dropped as null.
        uri = uri.SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var group) ? group.First() : null,
            page = request.Form.TryGetValue("page", out var page) ? page.First() : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSize) ? pageSize.First() : null,
            sort = request.Form.TryGetValue("sort", out var sort) ? sort.First() : null,
            filter = request.Form.TryGetValue("filter", out var filter) ? filter.First() : null
        }, Flurl.NullValueHandling.Remove);

		// The inline query is appended after the grid parameters, and with Remove null handling
		// only its non-null properties appear.
		return await _client.GetAsync<List<DTO.Core.CostCenter.CostCenterListInlineDto>>(uri.SetQueryParams(q, Flurl.NullValueHandling.Remove));
	}
}
