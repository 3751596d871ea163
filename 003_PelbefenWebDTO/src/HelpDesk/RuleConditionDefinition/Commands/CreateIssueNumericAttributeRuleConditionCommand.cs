/*
 * Adds a RuleId to the issue numeric-attribute condition create command. The reporter organization
 * numeric command below shares this base.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueNumericAttributeRuleConditionCommand : CreateIssueNumericAttributeConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
