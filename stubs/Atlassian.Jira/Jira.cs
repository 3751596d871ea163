// Stands in for Atlassian.SDK's Jira class (Atlassian.Jira): a plain client over the Jira REST API v2,
// with only the members the project calls. Requests go to the server named in CreateRestClient with
// basic authentication.
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Atlassian.Jira;

public class Jira
{
    internal HttpClient Http { get; }

    private Jira(string url, string username, string password)
    {
        Url = url.TrimEnd('/');
        Http = new HttpClient { BaseAddress = new Uri(Url + "/") };
        if (!string.IsNullOrEmpty(username))
        {
            var token = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{username}:{password}"));
            Http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);
        }
        Http.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        Issues = new IssueService(this);
        Projects = new ProjectService(this);
        Priorities = new IssuePriorityService(this);
        Statuses = new IssueStatusService(this);
        Components = new ProjectComponentService(this);
        Fields = new IssueFieldService(this);
        RestClient = new JiraRestClient(Http);
    }

    /// <summary>The server address given to <see cref="CreateRestClient"/>, without a trailing slash.</summary>
    public string Url { get; }
    public JiraRestClient RestClient { get; }

    public static Jira CreateRestClient(string url, string username = null, string password = null) => new(url, username, password);

    public IssueService Issues { get; }
    public ProjectService Projects { get; }
    public IssuePriorityService Priorities { get; }
    public IssueStatusService Statuses { get; }
    public ProjectComponentService Components { get; }
    public IssueFieldService Fields { get; }

    /// <summary>A new, not yet saved issue of the project (saved by <see cref="Issue.SaveChangesAsync"/>).</summary>
    public Issue CreateIssue(string project) => new(this, project);

    internal async Task<JToken> SendAsync(HttpMethod method, string path, object body = null, CancellationToken token = default)
    {
        using var request = new HttpRequestMessage(method, path.TrimStart('/'));
        if (body is HttpContent content) request.Content = content;
        else if (body != null) request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        if (body is HttpContent) request.Headers.Add("X-Atlassian-Token", "no-check");
        using var response = await Http.SendAsync(request, token);
        var text = await response.Content.ReadAsStringAsync(token);
        if (!response.IsSuccessStatusCode)
            throw new InvalidOperationException($"Jira answered {(int)response.StatusCode} {response.ReasonPhrase} to {method} {path}: {text}");
        return string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
    }
}

/// <summary>Stands in for Atlassian.SDK's IJiraRestClient: raw requests with the client's credentials.</summary>
public class JiraRestClient
{
    private readonly HttpClient http;
    internal JiraRestClient(HttpClient http) => this.http = http;

    public byte[] DownloadData(string url) => http.GetByteArrayAsync(url).GetAwaiter().GetResult();
}
