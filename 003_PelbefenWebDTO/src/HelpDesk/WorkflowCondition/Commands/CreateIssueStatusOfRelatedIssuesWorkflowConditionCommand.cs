/*
 * Workflow-bound form of the issue status condition payload, used for related issues and adding a
 * required WorkflowId.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class CreateIssueStatusOfRelatedIssuesWorkflowConditionCommand : CreateIssueStatusConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid WorkflowId { get; set; }
    }
}
