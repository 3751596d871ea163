/*
 * Creates a condition on whether a user is an agent; the flag is false when omitted.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserIsAgentUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		public bool UserIsAgent { get; set; }
	}
}
