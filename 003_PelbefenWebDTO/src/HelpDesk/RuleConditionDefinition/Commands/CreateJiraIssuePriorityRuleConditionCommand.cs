/*
 * Adds a RuleId to CreateIssueJiraPriorityConditionCommand. Every Jira priority field and
 * validation rule it declares is inherited.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateJiraIssuePriorityRuleConditionCommand : CreateIssueJiraPriorityConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
