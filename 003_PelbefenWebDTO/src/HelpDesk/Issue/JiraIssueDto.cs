/*
 * Three nullable string members: an id, a key and a project id, none of them Guids.
 */
namespace Pelbefen.Web.DTO.HelpDesk.Issue;

public class JiraIssueDto
{
    public string? Id { get; set; }
    public string? Key { get; set; }
    public string? ProjectId { get; set; }
}
