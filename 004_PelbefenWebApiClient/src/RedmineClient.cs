/*
 * Fetches Redmine lookup lists through the shared web API client. Each method appends one path
 * segment to a fixed base route, and the class keeps no state beyond the injected client.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Extensions.Redmine;

namespace Pelbefen.Web.ApiClient;

public class RedmineClient
{
    WebApiClient apiClient;

    const string baseUrl = "api/Extensions/Redmine";
    public RedmineClient(WebApiClient apiClient)
    {
        this.apiClient = apiClient;
    }

    /// <summary>
    /// `AppendPathSegment` adds the separator, so the request goes to
    /// `api/Extensions/Redmine/Projects`.
    /// </summary>
    public Task<ApiResponse<List<ProjectRedmineDto>>> GetAllProjects() => apiClient.GetAsync<List<ProjectRedmineDto>>(baseUrl.AppendPathSegment("Projects"));

    public Task<ApiResponse<List<TrackerRedmineDto>>> GetAllTrackers() => apiClient.GetAsync<List<TrackerRedmineDto>>(baseUrl.AppendPathSegment("Trackers"));

    public Task<ApiResponse<List<TimeEntryActivityRedmineDto>>> GetAllTimeEntries() => apiClient.GetAsync<List<TimeEntryActivityRedmineDto>>(baseUrl.AppendPathSegment("TimeEntries"));

    public Task<ApiResponse<List<TrackerRedmineDto>>> GetAllCustomFields() => apiClient.GetAsync<List<TrackerRedmineDto>>(baseUrl.AppendPathSegment("CustomFields"));
}
