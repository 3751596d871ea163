/*
 * Deletion request for a role, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Role.Commands
{
	public class DeleteRoleCommand : DeleteCommand
	{
	}
}
