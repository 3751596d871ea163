/*
 * Update command for asset date-time attribute conditions that adds nothing to its base class.
 */
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class UpdateAssetDateTimeAttributesConditionCommand : UpdateDateTimeAttributesConditionCommand
    {
    }
}
