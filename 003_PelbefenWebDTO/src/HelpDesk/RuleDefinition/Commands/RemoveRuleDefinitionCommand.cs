/*
 * Delete command for rule definitions, adding no members to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;

public class RemoveRuleDefinitionCommand : DeleteCommand
{

}
