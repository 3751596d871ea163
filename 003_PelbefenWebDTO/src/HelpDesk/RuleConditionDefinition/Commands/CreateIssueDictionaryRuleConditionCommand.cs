/*
 * Adds a RuleId to the generic dictionary condition create command. The reporter organization and
 * relation dictionary commands share this base.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueDictionaryRuleConditionCommand : CreateDictionaryConditionCommand
	{
		[Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
		public Guid RuleId { get; set; }
	}
}
