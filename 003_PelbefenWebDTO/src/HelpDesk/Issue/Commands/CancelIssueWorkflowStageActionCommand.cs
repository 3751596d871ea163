/*
 * Update command that names one issue workflow stage action by a non-nullable id.
 */
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CancelIssueWorkflowStageActionCommand : UpdateCommand
{
    public Guid IssueWorkflowStageActionId { get; set; }
}
