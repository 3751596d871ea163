// Stands in for Atlassian.SDK's issue, project, priority, status, component and field services (Atlassian.Jira):
// each call is one Jira REST API v2 request.
using Newtonsoft.Json.Linq;

namespace Atlassian.Jira;

public class IssueService
{
    private readonly Jira jira;
    internal IssueService(Jira jira) => this.jira = jira;

    public async Task<Issue> GetIssueAsync(string issueKey, CancellationToken token = default)
        => Issue.FromJson(jira, await jira.SendAsync(HttpMethod.Get, $"rest/api/2/issue/{Uri.EscapeDataString(issueKey)}", null, token));

    public async Task<IEnumerable<Comment>> GetCommentsAsync(string issueKey, CancellationToken token = default)
    {
        var json = await jira.SendAsync(HttpMethod.Get, $"rest/api/2/issue/{Uri.EscapeDataString(issueKey)}/comment", null, token);
        return (json?["comments"] as JArray ?? new JArray()).Select(Comment.FromJson).ToList();
    }
}

public class ProjectService
{
    private readonly Jira jira;
    internal ProjectService(Jira jira) => this.jira = jira;

    public async Task<IEnumerable<Project>> GetProjectsAsync(CancellationToken token = default)
    {
        // Each call sends a new request, whereas Atlassian.SDK keeps the fetched projects in the
        // client's cache and answers later calls from there.
        var json = await jira.SendAsync(HttpMethod.Get, "rest/api/2/project", null, token);
        return (json as JArray ?? new JArray()).Select(p => new Project(jira, (string)p["id"], (string)p["key"], (string)p["name"])).ToList();
    }
}

public class IssuePriorityService
{
    private readonly Jira jira;
    internal IssuePriorityService(Jira jira) => this.jira = jira;

    public async Task<IEnumerable<IssuePriority>> GetPrioritiesAsync(CancellationToken token = default)
    {
        var json = await jira.SendAsync(HttpMethod.Get, "rest/api/2/priority", null, token);
        return (json as JArray ?? new JArray()).Select(p => new IssuePriority((string)p["id"], (string)p["name"])).ToList();
    }
}

public class IssueStatusService
{
    private readonly Jira jira;
    internal IssueStatusService(Jira jira) => this.jira = jira;

    public async Task<IssueStatus> GetStatusAsync(string idOrName, CancellationToken token = default)
    {
        var json = await jira.SendAsync(HttpMethod.Get, $"rest/api/2/status/{Uri.EscapeDataString(idOrName)}", null, token);
        return new IssueStatus((string)json?["id"], (string)json?["name"]);
    }
}

public class ProjectComponentService
{
    private readonly Jira jira;
    internal ProjectComponentService(Jira jira) => this.jira = jira;

    public async Task<IEnumerable<ProjectComponent>> GetComponentsAsync(string projectKey, CancellationToken token = default)
    {
        var json = await jira.SendAsync(HttpMethod.Get, $"rest/api/2/project/{Uri.EscapeDataString(projectKey)}/components", null, token);
        return (json as JArray ?? new JArray()).Select(c => new ProjectComponent((string)c["id"], (string)c["name"])).ToList();
    }
}

public class IssueFieldService
{
    private readonly Jira jira;
    internal IssueFieldService(Jira jira) => this.jira = jira;

    public async Task<IEnumerable<CustomField>> GetCustomFieldsAsync(CancellationToken token = default)
    {
        var json = await jira.SendAsync(HttpMethod.Get, "rest/api/2/field", null, token);
        return (json as JArray ?? new JArray()).Where(f => (bool?)f["custom"] == true)
            .Select(f => new CustomField((string)f["id"], (string)f["name"])).ToList();
    }
}
