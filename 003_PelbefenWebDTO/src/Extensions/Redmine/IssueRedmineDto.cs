using System.Xml.Serialization;

namespace Pelbefen.Web.DTO.Extensions.Redmine;

/// <summary>
/// A Redmine issue: sent to create one (project_id, tracker_id, subject) and read back with its
/// id. Names follow Redmine's XML elements.
/// </summary>
[XmlRoot("issue")]
public class IssueRedmineDto
{
    [XmlElement("id")]
    public string id { get; set; }

    [XmlElement("project_id")]
    public string project_id { get; set; }

    [XmlElement("tracker_id")]
    public string tracker_id { get; set; }

    [XmlElement("subject")]
    public string subject { get; set; }
}

/// <summary>
/// Redmine's "issues.xml" answer.
/// </summary>
[XmlRoot("issues")]
public class IssueListRedmineDto
{
    [XmlElement("issue")]
    public List<IssueRedmineDto> issues { get; set; } = new();
}
