/*
 * Update payload that adds the integer PersonRelatedWithIssueInContext to the shared condition
 * fields.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueRelatedPersonIsAbsentRuleConditionCommand: UpdateConditionCommand {
        public int PersonRelatedWithIssueInContext { get; set; }
    }
}
