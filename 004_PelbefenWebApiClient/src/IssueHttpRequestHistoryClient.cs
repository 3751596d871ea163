/*
 * Reads the HTTP request history recorded for an issue. The inline method turns an incoming grid
 * request into an API call. It takes group, page, pageSize, sort and filter from the posted form
 * and customFilters from the query string, then appends IssueId and the instance's expansions.
 * GetAnyHttpRequests asks a separate endpoint for a single summary object for one issue.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;
using Flurl;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.Web.ApiClient;

public class IssueHttpRequestHistoryClient : NewBaseReadClient<IssueHttpRequestHistoryDto,
    GetIssueHttpRequestHistoryListQuery>
{
    public IssueHttpRequestHistoryClient(WebApiClient client) : base(client,
        "api/HelpDesk/IssueHttpRequestHistory")
    {
    }

    public async Task<ApiResponse<List<IssueHttpRequestHistoryInlineDto>>> GetAllForIssueInline(HttpRequest request, Guid issueId)
    {
        var queryDto = new GetIssueHttpRequestHistoryInlineListQuery
        {
            With = _queryDto.With,
            IssueId = issueId
        };

        var route = _routeUri + "/GetAllForIssueInline";

        // An absent form field is null and is left out of the URL rather than sent empty. A field
        // that is present contributes only its first value.
        route = (_routeUri + "/GetAllForIssueInline").SetQueryParams(new
        {
            group = request.Form.TryGetValue("group", out var groupVal) ? groupVal.First() : null,
            page = request.Form.TryGetValue("page", out var pageVal) ? pageVal.First() : null,
            pageSize = request.Form.TryGetValue("pageSize", out var pageSizeVal) ? pageSizeVal.First() : null,
            sort = request.Form.TryGetValue("sort", out var sortVal) ? sortVal.First() : null,
            filter = request.Form.TryGetValue("filter", out var filterVal) ? filterVal.First() : null
        }, NullValueHandling.Remove);

        if (request.Query.ContainsKey("customFilters"))
            route = route.SetQueryParam("customFilters", request.Query["customFilters"].ToList());
            
        // The grid parameters come first, and then the query object's IssueId and With values are
        // appended to the same URL.
        return await _client.GetAsync<List<IssueHttpRequestHistoryInlineDto>>(route.SetQueryParams(queryDto)
            .ToString());
    }

    public async Task<ApiResponse<AnyHttpRequestHistoryForIssueDto>> GetAnyHttpRequests(Guid issueId)
    {
        var query = new GetAnyHttpRequestHistoryForIssueQuery { IssueId = issueId };
        return await _client.GetAsync<AnyHttpRequestHistoryForIssueDto>((_routeUri + "/AnyHttpRequestHistoryForIssue").SetQueryParams(query).ToString());
    }

}
