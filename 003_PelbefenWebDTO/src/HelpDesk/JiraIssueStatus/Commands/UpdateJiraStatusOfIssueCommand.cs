/*
 * Update command with a nullable JiraIssueStatusId, so null is accepted by the type.
 */
namespace Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;
    public class UpdateJiraStatusOfIssueCommand : UpdateCommand
    {
        public Guid? JiraIssueStatusId { get; set; }
    }
}
