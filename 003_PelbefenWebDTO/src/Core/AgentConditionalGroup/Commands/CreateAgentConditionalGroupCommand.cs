/*
 * Creation request for an agent conditional group: a name, an optional description, and filters
 * held as one string.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands
{
	public class CreateAgentConditionalGroupCommand : CreateCommand
	{
		public string Name { get; set; } = null!;
		public string? Description { get; set; }
		public string? Filters { get; set; }
	}
}
