using System.Xml.Serialization;

namespace Pelbefen.Web.DTO.Extensions.Redmine;

/// <summary>
/// A Redmine user. Names follow Redmine's XML elements.
/// </summary>
[XmlRoot("user")]
public class UserRedmineDto
{
    [XmlElement("id")]
    public int id { get; set; }

    [XmlElement("login")]
    public string login { get; set; }

    [XmlElement("firstname")]
    public string firstname { get; set; }

    [XmlElement("lastname")]
    public string lastname { get; set; }

    [XmlElement("mail")]
    public string mail { get; set; }
}

/// <summary>
/// Redmine's "users.xml" answer.
/// </summary>
[XmlRoot("users")]
public class UserListRedmineDto
{
    [XmlElement("user")]
    public List<UserRedmineDto> users { get; set; } = new();
}
