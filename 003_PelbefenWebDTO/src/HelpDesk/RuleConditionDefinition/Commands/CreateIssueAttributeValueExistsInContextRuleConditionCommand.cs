/*
 * Adds a RuleId to the inherited attribute-value-exists-in-context condition create command. Every
 * other field and check is inherited.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueAttributeValueExistsInContextRuleConditionCommand : CreateIssueAttributeValueExistsInContextConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
