/*
 * Update request for a role, keyed by the inherited Id, with the same name, description and flags
 * as creation.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Role.Commands
{
	public class UpdateRoleCommand : UpdateCommand
	{
		public string Name { get; set; }
		public string? Description { get; set; }

		public bool IsAgentServiceDesk { get; set; }

		public bool IsAgentManagement { get; set; }

		public bool BusinessApprover { get; set; }
	}
}
