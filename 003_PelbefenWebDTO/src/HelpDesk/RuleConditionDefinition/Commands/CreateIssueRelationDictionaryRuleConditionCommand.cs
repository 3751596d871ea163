/*
 * Extends the dictionary condition create command with both a FieldName and a RuleId. The other
 * dictionary-based commands here add only a RuleId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
	public class CreateIssueRelationDictionaryRuleConditionCommand : CreateDictionaryConditionCommand
	{
		/// <summary>
		/// Required rejects null, empty or whitespace-only field names.
		/// </summary>
		[Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
		public string FieldName { get; set; }

		[Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
		public Guid RuleId { get; set; }
	}
}
