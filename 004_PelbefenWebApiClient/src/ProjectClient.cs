/*
 * Calls the projects API through a generic base client bound to the "api/projects" route. One
 * method narrows the inherited list call by setting a filter on the base's shared query object for
 * a single call. The other builds a list URL from grid paging, grouping, sorting and filter values
 * taken from the incoming request.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Project;
using Pelbefen.Web.DTO.Project.Commands;
using Pelbefen.Web.DTO.Project.Queries;

namespace Pelbefen.Web.ApiClient;

public class ProjectClient : NewBaseClient<ProjectDto, CreateProjectCommand, UpdateProjectCommand, GetProjectListQuery>
{
    public ProjectClient(WebApiClient apiClient) : base(apiClient, "api/projects")
    {
    }

    public async Task<List<ProjectDto>> GetAllRelatedToIssue(Guid issueId)
    {
        // Sets the filter on the shared query object for this call only, then restores the
        // previous value on the same client instance.
        var previous = _queryDto.AssignedToIssueId;
        _queryDto.AssignedToIssueId = issueId;
        try
        {
            return await base.GetAllAsync();
        }
        finally
        {
            _queryDto.AssignedToIssueId = previous;
        }
    }

    public async Task<ApiResponse<List<ProjectListInlineDto>>> GetAllForList(HttpRequest request, List<Guid> projectIds = null)
    {
        var q = new GetProjectListInlineListQuery { ProjectIds = projectIds };
        // The form is read only when the request has form content; otherwise `F` falls back to the
        // query string alone.
        var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
        // A form value wins over a query-string value with the same key, and a key found in
        // neither gives null, which `NullValueHandling.Remove` then leaves out of the URL.
        string F(string key) => form?.TryGetValue(key, out var v) == true ? v.FirstOrDefault() :
            request.Query.TryGetValue(key, out var qv) ? qv.FirstOrDefault() : null;
        var url = (_routeUri + "/GetAllForList")
            .SetQueryParams(new { group = F("group"), page = F("page"), pageSize = F("pageSize"),sort = F("sort"), filter = F("filter"), }, Flurl.NullValueHandling.Remove);
        // The project id filter is added after the grid parameters, and a null `projectIds` list
        // is dropped from the URL.
        return await _client.GetAsync<List<ProjectListInlineDto>>(url.SetQueryParams(q, Flurl.NullValueHandling.Remove).ToString());
    }
}
