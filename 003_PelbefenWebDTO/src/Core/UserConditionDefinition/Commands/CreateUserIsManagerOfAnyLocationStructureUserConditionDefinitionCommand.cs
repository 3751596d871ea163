/*
 * Creates a condition on whether a user manages any location structure; the flag binds as false
 * when omitted.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		public bool UserIsManagerOfAnyLocationStructure { get; set; }
	}
}
