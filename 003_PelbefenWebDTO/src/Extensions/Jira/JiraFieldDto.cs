using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Extensions.Jira;

/// <summary>
/// A field of the create screen of a Jira project and issue type.
/// </summary>
public class JiraFieldDto : BaseDto
{
    public string FieldId { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
    public bool Required { get; set; }
    public bool HasDefaultValue { get; set; }
    public object DefaultValue { get; set; }
    public string AutoCompleteUrl { get; set; }
    public List<string> Operations { get; set; }
}
