// Stands in for Atlassian.SDK's named entities (Atlassian.Jira): projects, issue types, priorities,
// statuses, components, custom fields, users, comments, attachments and transitions.
using Newtonsoft.Json.Linq;

namespace Atlassian.Jira;

public class JiraNamedEntity
{
    public JiraNamedEntity(string id, string name) { Id = id; Name = name; }
    public string Id { get; }
    public string Name { get; }
    public override string ToString() => Name;
}

public class IssueType : JiraNamedEntity { public IssueType(string id, string name) : base(id, name) { } }
public class IssuePriority : JiraNamedEntity { public IssuePriority(string id, string name) : base(id, name) { } }
public class IssueStatus : JiraNamedEntity { public IssueStatus(string id, string name) : base(id, name) { } }
public class ProjectComponent : JiraNamedEntity { public ProjectComponent(string id, string name) : base(id, name) { } }
public class CustomField : JiraNamedEntity { public CustomField(string id, string name) : base(id, name) { } }

public class Project : JiraNamedEntity
{
    private readonly Jira jira;
    internal Project(Jira jira, string id, string key, string name) : base(id, name) { this.jira = jira; Key = key; }
    public string Key { get; }

    public async Task<IEnumerable<IssueType>> GetIssueTypesAsync(CancellationToken token = default)
    {
        var json = await jira.SendAsync(HttpMethod.Get, $"rest/api/2/project/{Uri.EscapeDataString(Key)}", null, token);
        return (json?["issueTypes"] as JArray ?? new JArray()).Select(t => new IssueType((string)t["id"], (string)t["name"])).ToList();
    }
}

public class JiraUser
{
    public string AccountId { get; set; }
    public string Key { get; set; }
    public string Username { get; set; }
    public string DisplayName { get; set; }
    public string Email { get; set; }
}

public class Comment
{
    public string Id { get; set; }
    public string Author { get; set; }
    public string Body { get; set; }
    public DateTime? CreatedDate { get; set; }

    internal static Comment FromJson(JToken c) => new()
    {
        Id = (string)c["id"],
        Author = (string)(c["author"]?["accountId"] ?? c["author"]?["name"]),
        Body = (string)c["body"],
        CreatedDate = (DateTime?)c["created"],
    };
}

public class Attachment
{
    public string Id { get; set; }
    public string FileName { get; set; }
}

public class UploadAttachmentInfo
{
    public UploadAttachmentInfo(string name, byte[] data) { Name = name; Data = data; }
    public string Name { get; }
    public byte[] Data { get; }
}

public class IssueTransition : JiraNamedEntity
{
    public IssueTransition(string id, string name, IssueStatus to) : base(id, name) { To = to; }
    public IssueStatus To { get; }
}

/// <summary>Wraps an issue key so callers read it through <see cref="Value"/>.</summary>
public class ComparableString
{
    /// <summary>
    /// Unlike Atlassian.SDK's ComparableString, this stub has no implicit conversion from string
    /// and no ==, &lt;, &gt; or Equals overloads, so two instances are equal only when they are the
    /// same object and must be compared through Value.
    /// </summary>
    public ComparableString(string value) => Value = value;
    public string Value { get; }
    public override string ToString() => Value;
}
