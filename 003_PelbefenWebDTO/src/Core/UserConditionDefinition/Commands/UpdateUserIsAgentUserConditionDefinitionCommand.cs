/*
 * Updates a condition on whether a user is an agent; the flag is false when omitted.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class UpdateUserIsAgentUserConditionDefinitionCommand : UpdateUserConditionDefinitionCommand
	{
		public bool UserIsAgent { get; set; }
	}
}
