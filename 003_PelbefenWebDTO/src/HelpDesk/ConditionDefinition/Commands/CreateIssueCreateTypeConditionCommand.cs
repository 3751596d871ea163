/*
 * Condition data with a single bool Value, which defaults to false.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueCreateTypeConditionCommand
        : CreateConditionCommand
    {
        public bool Value { get; set; }
    }
}
