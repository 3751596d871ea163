/*
 * Condition data pairing a FieldName with a list of weekday numbers. No attribute validates either
 * property.
 */
using System.Collections.Generic;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueCreatedWeekDayConditionCommand
        :CreateConditionCommand
    {
        public string FieldName { get; set; }
        // 0..6
        public List<int> WeekDays { get; set; }

    }
}
