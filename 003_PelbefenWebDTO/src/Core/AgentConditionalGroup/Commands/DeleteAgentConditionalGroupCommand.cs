/*
 * Deletion request for an agent conditional group, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands
{
	public class DeleteAgentConditionalGroupCommand : DeleteCommand
	{
	}
}
