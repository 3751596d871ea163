/*
 * Adds a RuleId with no validation attribute to the HTTP request history status code condition
 * command above.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
	public class CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommand : CreateIssueHttpRequestHistoryStatusCodeConditionCommand
	{
		public Guid RuleId { get; set; }
	}
}
