/*
 * Condition data holding one bool Value, which is false when it is not set.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueBitAttributeConditionCommand
        : CreateConditionCommand
    {
        public bool Value { get; set; }
    }
}
