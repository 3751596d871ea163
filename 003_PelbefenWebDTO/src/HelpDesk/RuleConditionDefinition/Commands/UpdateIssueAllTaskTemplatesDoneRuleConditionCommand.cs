/*
 * Reuses the all-task-templates-done payload unchanged under a rule-specific type name.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAllTaskTemplatesDoneRuleConditionCommand : UpdateIssueAllTaskTemplatesDoneConditionCommand {
    }
}
