/*
 * Confirmation payload whose only field is a string AccessKey, declared non-nullable.
 */
namespace Pelbefen.Web.DTO.HelpDesk.Issues;

public class AnonymousIssueConfirmationDto
{
    public string AccessKey { get; set; }
}
