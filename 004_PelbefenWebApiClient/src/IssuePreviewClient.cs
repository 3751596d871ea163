/*
 * Reads issue previews through an inline endpoint that mirrors a grid request. The caller's posted
 * grid fields and query-string customFilters are copied onto the API URL. IssueId and the
 * expansions already added to the instance's query object follow them.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;
using Flurl;
using System.Net.Http.Headers;


namespace Pelbefen.Web.ApiClient;

public class IssuePreviewClient : NewBaseReadClient<IssuePreviewDto,
    GetIssuePreviewListQuery>
{
    public IssuePreviewClient(WebApiClient client) : base(client,
        "api/HelpDesk/IssuePreview")
    {
    }

    public async Task<ApiResponse<List<IssuePreviewDto>>> GetAllForIssueInline(HttpRequest request, Guid issueId) 
    {
        var queryDto = new GetIssuePreviewInlineListQuery
        {
            With = _queryDto.With,
            IssueId = issueId
        };

        var route = _routeUri + "/GetAllForIssueInline";

        // A field missing from the form yields null and is left out. For example, posting only
        // sort and page produces just those two parameters before the issue filter is added.
        // Reading Form requires a form content type on the incoming request.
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

        // IssueId and the copied With list are appended after the grid parameters.
        return await _client.GetAsync<List<IssuePreviewDto>>(route.SetQueryParams(queryDto).ToString());
    }
}
