/*
 * Adds a RuleId to the inherited recipient email condition create command and keeps the base
 * fields and checks.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueRecipientEmailRuleConditionCommand : CreateIssueRecipientEmailConditionCommand
	{
		[Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
		public Guid RuleId { get; set; }
	}
}
