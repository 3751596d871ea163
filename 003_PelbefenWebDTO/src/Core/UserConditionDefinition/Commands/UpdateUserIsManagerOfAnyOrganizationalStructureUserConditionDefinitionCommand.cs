/*
 * Updates a condition on whether a user manages any organizational structure; the flag binds as
 * false when omitted.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand : UpdateUserConditionDefinitionCommand
	{
		public bool UserIsManagerOfAnyOrganizationalStructure { get; set; }
	}
}
