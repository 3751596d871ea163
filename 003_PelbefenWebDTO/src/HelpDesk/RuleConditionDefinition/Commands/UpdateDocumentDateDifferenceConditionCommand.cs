/*
 * Reuses the date difference payload unchanged under a document-specific type name.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateDocumentDateDifferenceConditionCommand :UpdateDateDifferenceConditionCommand {
    }
}
