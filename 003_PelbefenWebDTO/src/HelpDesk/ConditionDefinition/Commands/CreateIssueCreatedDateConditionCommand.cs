/*
 * Condition data pairing a FieldName with a TimeSpan threshold, neither validated. An unset
 * threshold is TimeSpan.Zero.
 */
using System;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueCreatedDateConditionCommand
        : CreateConditionCommand
    {
        public string FieldName { get; set; }
        public TimeSpan ThresholdTimeValue { get; set; }

    }
}
