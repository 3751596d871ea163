/*
 * Update command for an asset date-difference condition that adds nothing to
 * UpdateDateDifferenceConditionCommand.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class UpdateAssetDateDifferenceConditionCommand : UpdateDateDifferenceConditionCommand
    {
    }
}
