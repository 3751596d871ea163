/*
 * Condition node model produced by the node type factory for Condition. Both command builders
 * throw NotSupportedException, so these commands cannot create or update a condition node.
 */
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskPathNodeConditionVM : AgentTaskPathNodeVM
    {
        public override CreateAgentTaskPathNodeCommand GetCreateCommand()
        {
            throw new NotSupportedException();
        }

        public override UpdateAgentTaskPathNodeCommand GetUpdateCommand()
        {
            throw new NotSupportedException();
        }
    }
}
