/*
 * Start node model: creating returns an empty start command that copies no form values, and
 * updating throws NotSupportedException.
 */
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskPathNodeStartVM : AgentTaskPathNodeVM
    {
        public override CreateAgentTaskPathNodeStartCommand GetCreateCommand()
        {
            return new CreateAgentTaskPathNodeStartCommand();
        }

        public override UpdateAgentTaskPathNodeCommand GetUpdateCommand()
        {
            throw new NotSupportedException();
        }
    }
}
