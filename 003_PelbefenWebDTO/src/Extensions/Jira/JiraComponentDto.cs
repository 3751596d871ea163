using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Extensions.Jira;

/// <summary>
/// A component of a Jira project.
/// </summary>
public class JiraComponentDto : BaseDto
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Self { get; set; }
}
