/*
 * Rule-bound form of the all-task-templates-done condition; it adds a required RuleId and nothing
 * else.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueAllTaskTemplatesDoneRuleConditionCommand : CreateIssueAllTaskTemplatesDoneConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }
    }
}
