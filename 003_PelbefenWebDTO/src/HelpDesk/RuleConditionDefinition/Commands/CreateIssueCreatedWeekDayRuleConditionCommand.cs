/*
 * Adds a RuleId with no validation attribute to the inherited created-weekday condition create
 * command.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueCreatedWeekDayRuleConditionCommand : CreateIssueCreatedWeekDayConditionCommand
    {
        public Guid RuleId { get; set; }
    }
}
