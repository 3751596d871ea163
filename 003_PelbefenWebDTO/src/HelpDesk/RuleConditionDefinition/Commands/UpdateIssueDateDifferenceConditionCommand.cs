/*
 * Reuses the date difference payload unchanged under an issue-specific type name.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueDateDifferenceConditionCommand :UpdateDateDifferenceConditionCommand {
    }
}
