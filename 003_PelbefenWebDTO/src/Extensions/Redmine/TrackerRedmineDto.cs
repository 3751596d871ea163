using System.Xml.Serialization;

namespace Pelbefen.Web.DTO.Extensions.Redmine;

/// <summary>
/// A Redmine tracker. Names follow Redmine's XML elements.
/// </summary>
[XmlRoot("tracker")]
public class TrackerRedmineDto
{
    [XmlElement("id")]
    public int id { get; set; }

    [XmlElement("name")]
    public string name { get; set; }
}

/// <summary>
/// Redmine's "trackers.xml" answer.
/// </summary>
[XmlRoot("trackers")]
public class TrackerListRedmineDto
{
    [XmlElement("tracker")]
    public List<TrackerRedmineDto> trackers { get; set; } = new();
}
