/*
 * Adds a required RuleId to the IsInJira condition command above, which carries only a boolean
 * Value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueIsInJiraRuleConditionCommand : CreateIssueIsInJiraConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
