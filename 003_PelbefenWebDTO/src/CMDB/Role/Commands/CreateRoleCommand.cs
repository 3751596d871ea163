/*
 * Creation request for a role: a name, an optional description and three separate boolean flags.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Role.Commands
{
	public class CreateRoleCommand : CreateCommand
	{
		public string Name { get; set; }
		public string? Description { get; set; }

		public bool IsAgentServiceDesk { get; set; }

		public bool IsAgentManagement { get; set; }

		public bool BusinessApprover { get; set; }
	}
}
