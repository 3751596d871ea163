using System.Xml.Serialization;

namespace Pelbefen.Web.DTO.Extensions.Redmine;

/// <summary>
/// A new Redmine time entry on an issue, with its activity, hours and custom field values.
/// </summary>
[XmlRoot("time_entry")]
public class WorklogRedmineCreationDto
{
    [XmlElement("issue_id")]
    public int issue_id { get; set; }

    [XmlElement("activity_id")]
    public int activity_id { get; set; }

    [XmlElement("hours")]
    public float hours { get; set; }

    [XmlElement("custom_fields")]
    public RedmineCustomFieldList custom_fields { get; set; } = new();
}

/// <summary>
/// A Redmine time entry as Redmine returns it after creating it.
/// </summary>
[XmlRoot("time_entry")]
public class WorklogRedmineDto
{
    [XmlElement("id")]
    public int id { get; set; }
}

/// <summary>
/// The hours of an existing Redmine time entry.
/// </summary>
[XmlRoot("time_entry")]
public class UpdateWorklogRedmineDto
{
    [XmlElement("hours")]
    public float hours { get; set; }
}
