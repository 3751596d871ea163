/*
 * Delete command that names one issue workflow stage action by a non-nullable id.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class RemoveIssueWorkflowStageActionCommand : DeleteCommand
{    
    public Guid IssueWorkflowStageActionId { get; set; }
}
