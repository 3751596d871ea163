/*
 * Reuses the date difference payload unchanged under a knowledge-base-post type name.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateKnowledgeBasePostDateDifferenceConditionCommand : UpdateDateDifferenceConditionCommand {
    }
}
