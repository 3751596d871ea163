/*
 * Reads Jira users over REST through HTTP clients from JiraClientFactory. IsCloud chooses between
 * the two search endpoints and decides whether GetByIdAsync sends accountId or key. The list
 * methods go through FetchUsers, which pages until an empty page comes back and throws on any HTTP
 * failure. GetByIdAsync instead logs the failure and returns null.
 */
using Atlassian.Jira;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Extensions.Jira;
using System.Web;

namespace Pelbefen.BusinessLogic.Services.Jira;

public class JiraUserService
{
    private readonly DAOContext _context;
    private readonly JiraClientFactory _clientFactory;
    private readonly ILogger _logger;

    /// <summary>
    /// Defaults to false, so server endpoints are used unless a caller sets this before making
    /// requests.
    /// </summary>
    public bool IsCloud { get; set; }

    public JiraUserService(DAOContext context, JiraClientFactory clientFactory, ILogger logger)
    {
        _context = context;
        _clientFactory = clientFactory;
        _logger = logger;
    }

    /// <summary>
    /// Gets all Jira users.
    /// </summary>
    public async Task<List<JiraUserDto>> GetAllAsync(CancellationToken token = default)
    {
        // Both endpoints already include a query string, which FetchUsers needs because it appends
        // its paging parameters with &.
        if (IsCloud)
        {
            // Cloud search endpoint (wildcard search)
            return await FetchUsers("/rest/api/latest/users/search?query=.", token);
        }
        else
        {
            // Server/DataCenter search endpoint (wildcard search)
            return await FetchUsers("/rest/api/latest/user/search?username=.", token);
        }
    }

    /// <summary>
    /// Gets all users assignable to a project.
    /// </summary>
    public async Task<List<JiraUserDto>> GetAllAssignableAsync(string projectKey, CancellationToken token = default)
    {
        // Uses the same endpoint whatever the value of IsCloud.
        return await FetchUsers($"/rest/api/latest/user/assignable/search?project={projectKey}", token);
    }

    /// <summary>
    /// Gets a specific user by ID.
    /// </summary>
    public async Task<JiraUserDto> GetByIdAsync(string accountId, CancellationToken token = default)
    {
        // Any non-success status or exception gives null. This differs from the list methods,
        // which throw on HTTP failure.
        try
        {
            using var client = await _clientFactory.CreateHttpClientAsync();
            var endpoint = $"/rest/api/latest/user?accountId={HttpUtility.UrlEncode(accountId)}";
            // The same argument is sent as the key parameter when IsCloud is false.
            if (!IsCloud) endpoint = $"/rest/api/latest/user?key={HttpUtility.UrlEncode(accountId)}";

            var response = await client.GetAsync(endpoint, token);
            if (!response.IsSuccessStatusCode)
            {
                _logger.LogWarning("Failed to get user {AccountId}: {Status}", accountId, response.StatusCode);
                return null;
            }

            var content = await response.Content.ReadAsStringAsync();
            return Newtonsoft.Json.JsonConvert.DeserializeObject<JiraUserDto>(content);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error fetching Jira user {AccountId}", accountId);
            return null;
        }
    }

    /// <summary>
    /// Requests 50 users at a time. With 75 users, startAt goes 0, 50, then 75, where an empty page
    /// ends the loop. Collection also stops once 10000 users have been gathered.
    /// </summary>
    private async Task<List<JiraUserDto>> FetchUsers(string endpoint, CancellationToken token)
    {
        var result = new List<JiraUserDto>();
        int startAt = 0;
        var maxResults = 50;

        using var client = await _clientFactory.CreateHttpClientAsync();

        do
        {
            var url = $"{endpoint}&startAt={startAt}&maxResults={maxResults}";
            var response = await client.GetAsync(url, token);

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception($"Error fetching Jira users: {response.StatusCode}");
            }

            var content = await response.Content.ReadAsStringAsync();
            // A body of literal null deserializes to null and is treated as an empty page, which
            // ends paging.
            var items = Newtonsoft.Json.JsonConvert.DeserializeObject<List<JiraUserDto>>(content) ?? new();

            if (!items.Any()) break;

            result.AddRange(items);
            startAt += items.Count;

            // Safety break to prevent infinite loops in weird scenarios
            if (result.Count >= 10000) break;

        } while (true);

        return result;
    }
}
