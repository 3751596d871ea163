/*
 * Condition create command that holds a single boolean Value on top of CreateConditionCommand.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueIsInJiraConditionCommand : CreateConditionCommand
    {
        public bool Value { get; set; }
    }
}
