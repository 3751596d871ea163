/*
 * Reads issue history entries, either through the inherited list calls or through an inline
 * endpoint that serves grid-style requests. The With methods add expansion paths to the instance's
 * query object. The issue methods either set IssueId on that object or copy its With list into a
 * fresh inline query.
 */
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries;

namespace Pelbefen.Web.ApiClient;

public class IssueHistoryClient : NewBaseReadClient<IssueHistoryDto, GetIssueHistoryListQuery>
{
    public IssueHistoryClient(WebApiClient client) : base(client, "api/HelpDesk/IssueHistory")
    {

    }

    public IssueHistoryClient WithAttributeDefinition()
    {
        AddWith(nameof(IssueHistoryDto.AttributeDefinition));

        return this;
    }

    public IssueHistoryClient WithAuthor()
    {
        // Author data comes from three audit references, and each is expanded down to its Person.
        AddWith("CreatedBy.Person");
        AddWith("RemovedBy.Person");
        AddWith("ModifiedBy.Person");

        return this;
    }


    public IssueHistoryClient WithRuleDefinition()
    {
        AddWith(nameof(IssueHistoryDto.RuleDefinition));
        return this;
    }

    public async Task<List<IssueHistoryDto>> GetAllForIssue(Guid issueId)
    {
        // Both GetAllForIssue overloads set IssueId on the shared query object before the
        // inherited fetch. The HttpRequest overload returns the full ApiResponse instead of just
        // the list.
        _queryDto.IssueId = issueId;
        return await GetAllAsync();
    }

    public async Task<ApiResponse<List<IssueHistoryDto>>> GetAllForIssue(HttpRequest request, Guid issueId) 
    {
        _queryDto.IssueId = issueId;
        return await GetAllAsync(request);
    }

    public async Task<ApiResponse<List<IssueHistoryInlineDto>>> GetAllForIssueInline(HttpRequest request, Guid issueId) 
    {
        // Only the expansion list is copied from the instance query, so other filters set on it
        // are not sent.
        var queryDto = new GetIssueHistoryInlineListQuery
        {
            With = _queryDto.With,
            IssueId = issueId
        };

        var route = _routeUri+ "/GetAllForIssueInline";

        // Each grid field takes the first posted form value, and absent fields become null and are
        // dropped. So a request posting only page=2 and pageSize=20 yields just those two
        // parameters. Reading Form requires the incoming request to carry a form content type.
        route = (_routeUri + "/GetAllForIssueInline").SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupVal) ? groupVal.First() : null,
            page = request.Form.TryGetValue("page", out var pageVal) ? pageVal.First() : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeVal) ? pageSizeVal.First() : null,
            sort = request.Form.TryGetValue("sort", out var sortVal) ? sortVal.First() : null,
            filter = request.Form.TryGetValue("filter", out var filterVal) ? filterVal.First() : null
        }, NullValueHandling.Remove);

        // customFilters is read from the query string, not the form, and every value is kept, so
        // Flurl repeats the parameter once per value.
        if (request.Query.ContainsKey("customFilters"))
            route = route.SetQueryParam("customFilters", request.Query["customFilters"].ToList());

        return await _client.GetAsync<List<IssueHistoryInlineDto>>(route.SetQueryParams(queryDto).ToString());
    }
    public async Task<List<IssueHistoryInlineDto>> GetAllForIssueInline(Guid issueId) 
    {
        var queryDto = new GetIssueHistoryInlineListQuery
        {
            With = _queryDto.With,
            IssueId = issueId
        };

        var route = _routeUri+ "/GetAllForIssueInline";

        // Without an HttpRequest no paging or filter parameters are sent, only IssueId and the
        // copied expansions.
        return await _client.GetAsync<List<IssueHistoryInlineDto>>(route.SetQueryParams(queryDto).ToString());
    }
    
    public async Task<List<IssueHistoryProtocolDto>> GetHistoryProtocolList(List<Guid> issueIds)
    {
        var query = new GetIssueHistoryProtocolListQuery { IssueIds = issueIds };
        return await _client.GetAsync<List<IssueHistoryProtocolDto>>((_routeUri + "/GetHistoryProtocolList").SetQueryParams(query).ToString());
    }
    
    
}
