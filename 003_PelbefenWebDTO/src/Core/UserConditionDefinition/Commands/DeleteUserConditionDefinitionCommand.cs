/*
 * Deletes a condition definition using only what DeleteCommand carries.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class DeleteUserConditionDefinitionCommand : DeleteCommand
	{
	}
}
