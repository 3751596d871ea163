/*
 * Adds a RuleId with no validation attribute to the person-has-any-subordinates command above.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssuePersonHasAnySubordinatesRuleConditionCommand : CreateIssuePersonHasAnySubordinatesConditionCommand
    {
        public Guid RuleId { get; set; }
    }
}
