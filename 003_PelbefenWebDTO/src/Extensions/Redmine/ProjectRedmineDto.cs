using System.Xml.Serialization;

namespace Pelbefen.Web.DTO.Extensions.Redmine;

/// <summary>
/// A Redmine project (also used for time entry activities, which have the same id and name).
/// Names follow Redmine's XML elements.
/// </summary>
[XmlRoot("project")]
public class ProjectRedmineDto
{
    [XmlElement("id")]
    public int id { get; set; }

    [XmlElement("name")]
    public string name { get; set; }

    [XmlElement("identifier")]
    public string identifier { get; set; }
}

/// <summary>
/// Redmine's "projects.xml" answer.
/// </summary>
[XmlRoot("projects")]
public class ProjectListRedmineDto
{
    [XmlElement("project")]
    public List<ProjectRedmineDto> projects { get; set; } = new();
}

/// <summary>
/// Redmine's "enumerations/time_entry_activities.xml" answer.
/// </summary>
[XmlRoot("time_entry_activities")]
public class TimeEntryListRedmineDto
{
    [XmlElement("time_entry_activity")]
    public List<ProjectRedmineDto> timeentries { get; set; } = new();
}
