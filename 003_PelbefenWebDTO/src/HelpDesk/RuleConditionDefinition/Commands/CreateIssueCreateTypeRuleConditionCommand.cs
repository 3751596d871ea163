/*
 * Adds a RuleId to the inherited create-type condition create command and keeps every base field
 * and validation rule.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueCreateTypeRuleConditionCommand : CreateIssueCreateTypeConditionCommand
	{
		[Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
		public Guid RuleId { get; set; }
	}
}
