/*
 * Delete command for a rule condition definition that adds nothing to the inherited DeleteCommand.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class RemoveRuleConditionDefinitionCommand : DeleteCommand
    {
    }
}
