using System.Xml.Serialization;

namespace Pelbefen.Web.DTO.Extensions.Redmine;

/// <summary>
/// A custom field defined in Redmine. Names follow Redmine's XML elements.
/// </summary>
[XmlRoot("custom_field")]
public class CustomFieldRedmineDto
{
    [XmlElement("id")]
    public int id { get; set; }

    [XmlElement("name")]
    public string name { get; set; }

    [XmlElement("customized_type")]
    public string customized_type { get; set; }
}

/// <summary>
/// Redmine's "custom_fields.xml" answer.
/// </summary>
[XmlRoot("custom_fields")]
public class CustomFieldListRedmineDto
{
    [XmlElement("custom_field")]
    public List<CustomFieldRedmineDto> custom_fields { get; set; } = new();
}

/// <summary>
/// A custom field value sent with a time entry: &lt;custom_field id=".." name=".."&gt;&lt;value&gt;..&lt;/value&gt;.
/// </summary>
public class RedmineCustomField
{
    [XmlAttribute("id")]
    public string id { get; set; }

    [XmlAttribute("name")]
    public string name { get; set; }

    [XmlElement("value")]
    public string value { get; set; }
}

/// <summary>
/// The custom field values of a time entry, sent as an XML array.
/// </summary>
public class RedmineCustomFieldList
{
    [XmlAttribute("type")]
    public string type { get; set; } = "array";

    [XmlElement("custom_field")]
    public List<RedmineCustomField> custom_fields { get; set; } = new();
}
