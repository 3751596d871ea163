/*
 * Condition data holding one double ThresholdValue, which is 0 when it is not set. No validation
 * applies.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueNumericAttributeConditionCommand
        : CreateConditionCommand
    {

        public double ThresholdValue { get; set; }

    }
}
