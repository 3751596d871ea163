/*
 * Adds a RuleId with no validation attribute to the Jira project condition command above.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateJiraIssueProjectRuleConditionCommand : CreateJiraIssueProjectConditionCommand
    {
        public Guid RuleId { get; set; }
    }
}
