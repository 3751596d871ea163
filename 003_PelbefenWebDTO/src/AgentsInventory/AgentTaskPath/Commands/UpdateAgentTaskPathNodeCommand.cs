/*
 * Updates a node's name, error handling, timeout, execution mode, enabled flag and session scope.
 * Parent links and coordinates are not carried by this command. Enabled defaults to true and
 * ExecutionSession defaults to User.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public class UpdateAgentTaskPathNodeCommand : UpdateCommand
{
    public string Name { get; set; }
    public bool ContinueOnError { get; set; }
    public int Timeout { get; set; }
    public AgentTaskPathNodeExecutionMode ExecutionMode { get; set; }
    public bool Enabled { get; set; } = true;
    public AgentTaskExecutionScope ExecutionSession { get; set; } = AgentTaskExecutionScope.User;
}
