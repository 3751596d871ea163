/*
 * Update request for an agent conditional group, keyed by the inherited Id, with the same name,
 * description and filters.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands
{
	public class UpdateAgentConditionalGroupCommand : UpdateCommand
	{
		public string Name { get; set; } = null!;
		public string? Description { get; set; }
		public string? Filters { get; set; }
	}
}
