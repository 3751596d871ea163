namespace Pelbefen.Web.DTO.Extensions.Redmine;

/// <summary>
/// A Redmine time entry activity as the API returns it to the console.
/// </summary>
public class TimeEntryActivityRedmineDto
{
    public int id { get; set; }

    public string name { get; set; }
}
