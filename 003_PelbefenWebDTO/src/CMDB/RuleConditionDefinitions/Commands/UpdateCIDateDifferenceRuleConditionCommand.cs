/*
 * Updates a date difference condition, adding no fields to the base update command, so no rule id
 * is sent.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands
{
    public class UpdateCIDateDifferenceRuleConditionCommand : UpdateDateDifferenceConditionCommand
    {
    }
}
