/*
 * Workflow-bound form of the SLA remaining-time condition payload, adding only a required
 * WorkflowId to the inherited fields.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class CreateIssueSLARemainingTimeWorkflowConditionCommand : CreateIssueSLARemainingTimeConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid WorkflowId { get; set; }
    }
}
