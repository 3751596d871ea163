/*
 * Form condition update for CIs that reuses the rule condition UpdateCIConditionCommand without
 * adding members.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands
{
    public class UpdateCIFormConditionCommand : UpdateCIConditionCommand
    {
    }
}
