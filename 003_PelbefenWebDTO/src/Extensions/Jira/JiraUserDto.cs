using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Extensions.Jira;

/// <summary>
/// A Jira user as its REST API returns it.
/// </summary>
public class JiraUserDto : BaseDto
{
    [JsonProperty("accountId")]
    public string AccountId { get; set; }

    [JsonProperty("displayName")]
    public string DisplayName { get; set; }

    [JsonProperty("emailAddress")]
    public string? EmailAddress { get; set; }

    [JsonProperty("active")]
    public bool Active { get; set; }
}
