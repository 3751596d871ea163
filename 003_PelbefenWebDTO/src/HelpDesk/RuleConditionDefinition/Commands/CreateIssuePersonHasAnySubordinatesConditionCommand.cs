/*
 * Condition create command holding one integer, PersonAssignToIssueInContext, with no validation
 * attribute.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssuePersonHasAnySubordinatesConditionCommand : CreateConditionCommand
    {
        public int PersonAssignToIssueInContext { get; set; }
    }
}
