/*
 * Condition data holding one bool Value, which defaults to false.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueLastCommentIsInternalEntryConditionCommand
        : CreateConditionCommand
    {
        public bool Value { get; set; }
    }
}
