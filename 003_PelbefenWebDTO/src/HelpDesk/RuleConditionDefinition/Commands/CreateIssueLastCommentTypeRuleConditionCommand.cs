/*
 * Builds on CreateConditionCommand with a RuleId and a list of comment type ids. Neither carries a
 * validation attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
	public class CreateIssueLastCommentTypeRuleConditionCommand : CreateConditionCommand
	{
		public Guid RuleId { get; set; }
		public List<Guid> IssueCommentTypeIds { get; set; }
	}
}
