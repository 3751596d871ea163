// Stands in for Atlassian.SDK's Issue (Atlassian.Jira): fields the project reads and sets, saved through
// the Jira REST API v2 (create or update), with comments, remote links, attachments, labels and transitions.
using Newtonsoft.Json.Linq;

namespace Atlassian.Jira;

public class Issue
{
    private readonly Jira jira;

    internal Issue(Jira jira, string project)
    {
        this.jira = jira;
        Project = project;
    }

    public string JiraIdentifier { get; private set; }
    public ComparableString Key { get; private set; }
    public string Project { get; private set; }
    public string Summary { get; set; }
    public string Description { get; set; }
    public IssueType Type { get; set; }
    public IssuePriority Priority { get; set; }
    public IssueStatus Status { get; private set; }
    /// <summary>User name of the assignee (Jira Server).</summary>
    public string Assignee { get; set; }
    /// <summary>User name of the reporter (Jira Server).</summary>
    public string Reporter { get; set; }
    public List<string> Labels { get; } = new();
    public List<ProjectComponent> Components { get; } = new();
    public CustomFieldValueCollection CustomFields { get; } = new();

    internal static Issue FromJson(Jira jira, JToken json)
    {
        var f = json["fields"];
        var issue = new Issue(jira, (string)f?["project"]?["key"])
        {
            JiraIdentifier = (string)json["id"],
            Key = new ComparableString((string)json["key"]),
            Summary = (string)f?["summary"],
            Description = (string)f?["description"],
        };
        if (f?["issuetype"] is JObject t) issue.Type = new IssueType((string)t["id"], (string)t["name"]);
        if (f?["priority"] is JObject p) issue.Priority = new IssuePriority((string)p["id"], (string)p["name"]);
        issue.Assignee = (string)f?["assignee"]?["name"];
        issue.Reporter = (string)f?["reporter"]?["name"];
        if (f?["status"] is JObject s) issue.Status = new IssueStatus((string)s["id"], (string)s["name"]);
        foreach (var l in f?["labels"] as JArray ?? new JArray()) issue.Labels.Add((string)l);
        foreach (var c in f?["components"] as JArray ?? new JArray()) issue.Components.Add(new ProjectComponent((string)c["id"], (string)c["name"]));
        return issue;
    }

    private string IdOrKey => JiraIdentifier ?? throw new InvalidOperationException("The issue has not been saved to Jira yet.");

    /// <summary>Creates the issue when new, else updates its fields; returns the issue as Jira now holds it.</summary>
    public async Task<Issue> SaveChangesAsync(CancellationToken token = default)
    {
        var fields = new JObject
        {
            ["summary"] = Summary,
            ["description"] = Description,
            ["labels"] = new JArray(Labels),
            ["components"] = new JArray(Components.Select(c => new JObject { ["id"] = c.Id })),
        };
        if (Type != null) fields["issuetype"] = new JObject { ["id"] = Type.Id };
        if (Priority != null) fields["priority"] = new JObject { ["id"] = Priority.Id };
        if (Assignee != null) fields["assignee"] = new JObject { ["name"] = Assignee };
        if (Reporter != null) fields["reporter"] = new JObject { ["name"] = Reporter };
        foreach (var (id, values) in CustomFields.Values)
            fields[id] = values.Length == 1 ? new JValue(values[0]) : new JArray(values);

        if (JiraIdentifier == null)
        {
            fields["project"] = new JObject { ["key"] = Project };
            var created = await jira.SendAsync(HttpMethod.Post, "rest/api/2/issue", new JObject { ["fields"] = fields }, token);
            JiraIdentifier = (string)created["id"];
            Key = new ComparableString((string)created["key"]);
        }
        else
        {
            await jira.SendAsync(HttpMethod.Put, $"rest/api/2/issue/{IdOrKey}", new JObject { ["fields"] = fields }, token);
        }
        var saved = Issue.FromJson(jira, await jira.SendAsync(HttpMethod.Get, $"rest/api/2/issue/{IdOrKey}", null, token));
        Status = saved.Status;
        return saved;
    }

    public async Task<Comment> AddCommentAsync(Comment comment, CancellationToken token = default)
        => Comment.FromJson(await jira.SendAsync(HttpMethod.Post, $"rest/api/2/issue/{IdOrKey}/comment", new JObject { ["body"] = comment.Body }, token));

    public Task AddRemoteLinkAsync(string remoteUrl, string title, string summary = null, CancellationToken token = default)
        => jira.SendAsync(HttpMethod.Post, $"rest/api/2/issue/{IdOrKey}/remotelink",
            new JObject { ["object"] = new JObject { ["url"] = remoteUrl, ["title"] = title, ["summary"] = summary } }, token);

    public async Task AddAttachmentAsync(UploadAttachmentInfo[] attachments, CancellationToken token = default)
    {
        using var form = new MultipartFormDataContent();
        foreach (var a in attachments)
            form.Add(new ByteArrayContent(a.Data ?? Array.Empty<byte>()), "file", a.Name);
        await jira.SendAsync(HttpMethod.Post, $"rest/api/2/issue/{IdOrKey}/attachments", form, token);
    }

    public async Task<IEnumerable<Attachment>> GetAttachmentsAsync(CancellationToken token = default)
    {
        var json = await jira.SendAsync(HttpMethod.Get, $"rest/api/2/issue/{IdOrKey}?fields=attachment", null, token);
        return (json?["fields"]?["attachment"] as JArray ?? new JArray())
            .Select(a => new Attachment { Id = (string)a["id"], FileName = (string)a["filename"] }).ToList();
    }

    /// <summary>
    /// This stub only replaces the local label list and sends nothing, so the labels reach Jira at
    /// the next SaveChangesAsync, whereas Atlassian.SDK's SetLabelsAsync updates the issue's labels
    /// on the server right away.
    /// </summary>
    public Task SetLabelsAsync(params string[] labels)
    {
        Labels.Clear();
        Labels.AddRange(labels);
        return Task.CompletedTask;
    }

    public async Task<IEnumerable<IssueTransition>> GetAvailableActionsAsync(CancellationToken token = default)
    {
        var json = await jira.SendAsync(HttpMethod.Get, $"rest/api/2/issue/{IdOrKey}/transitions", null, token);
        return (json?["transitions"] as JArray ?? new JArray()).Select(t => new IssueTransition((string)t["id"], (string)t["name"],
            new IssueStatus((string)t["to"]?["id"], (string)t["to"]?["name"]))).ToList();
    }

    /// <summary>Runs the transition named (or numbered) <paramref name="actionNameOrId"/> available on the issue.</summary>
    public async Task WorkflowTransitionAsync(string actionNameOrId, CancellationToken token = default)
    {
        var action = (await GetAvailableActionsAsync(token)).FirstOrDefault(a =>
            string.Equals(a.Name, actionNameOrId, StringComparison.OrdinalIgnoreCase) || a.Id == actionNameOrId)
            ?? throw new InvalidOperationException($"No transition '{actionNameOrId}' is available for issue {Key}.");
        await jira.SendAsync(HttpMethod.Post, $"rest/api/2/issue/{IdOrKey}/transitions",
            new JObject { ["transition"] = new JObject { ["id"] = action.Id } }, token);
    }
}

public class CustomFieldValueCollection
{
    internal List<(string Id, string[] Values)> Values { get; } = new();

    public CustomFieldValueCollection AddById(string fieldId, params string[] values)
    {
        Values.RemoveAll(v => v.Id == fieldId);
        Values.Add((fieldId, values));
        return this;
    }
}
