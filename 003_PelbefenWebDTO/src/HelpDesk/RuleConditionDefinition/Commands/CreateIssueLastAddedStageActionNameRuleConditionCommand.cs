/*
 * Adds a RuleId to CreateIssueWithLastAddedActionNameConditionCommand. Every field and validation
 * rule that base class declares is inherited.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueLastAddedStageActionNameRuleConditionCommand : CreateIssueWithLastAddedActionNameConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
