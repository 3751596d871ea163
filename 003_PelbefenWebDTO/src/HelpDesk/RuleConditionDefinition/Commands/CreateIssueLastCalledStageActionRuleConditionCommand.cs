/*
 * Condition create command on CreateConditionCommand with a required RuleId and a list of workflow
 * stage action ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
	public class CreateIssueLastCalledStageActionRuleConditionCommand : CreateConditionCommand
	{
		[Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
		public Guid RuleId { get; set; }

		/// <summary>
		/// This attribute only sets a display label. The list has no validation attribute.
		/// </summary>
		[Display(Name = "Workflow stage actions")]
		public List<Guid> WorkFlowStageActionIds { get; set; }
	}
}
