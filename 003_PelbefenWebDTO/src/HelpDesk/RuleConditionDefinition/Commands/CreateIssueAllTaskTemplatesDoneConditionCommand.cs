/*
 * Condition payload that adds a single boolean Value, false when omitted, to the base fields.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueAllTaskTemplatesDoneConditionCommand : CreateConditionCommand
    {
        public bool Value { get; set; }
    }
}
