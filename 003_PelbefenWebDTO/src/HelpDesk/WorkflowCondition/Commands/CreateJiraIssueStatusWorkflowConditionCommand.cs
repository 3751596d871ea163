/*
 * Workflow-bound form of the issue status condition payload named in the class, adding only a
 * required WorkflowId to the inherited fields.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class CreateJiraIssueStatusWorkflowConditionCommand : CreateJiraIssueStatusConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid WorkflowId { get; set; }
    }
}
