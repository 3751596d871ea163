/*
 * Rule-bound condition payload that adds an integer person selector and a RuleId, neither of them
 * validated, to the base fields.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition
{
    public class CreateIssueRelatedPersonIsAbsentRuleConditionCommand : CreateConditionCommand
    {
        public Guid RuleId { get; set; }

        public int PersonRelatedWithIssueInContext { get; set; }
    }
}
