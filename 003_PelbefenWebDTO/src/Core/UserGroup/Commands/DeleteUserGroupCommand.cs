/*
 * Deletes a user group using only what DeleteCommand carries.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.UserGroup.Commands
{
	public class DeleteUserGroupCommand : DeleteCommand
	{
	}
}
