/*
 * Describes one node in a task path: the optional action it runs, its run settings, optional X and
 * Y coordinates, and the connections leading to its child nodes. A newly built node starts with
 * Enabled set to true and ExecutionSession set to User, so leaving those fields out gives an
 * active node in the user scope.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;

public class AgentTaskNodeDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid? AgentTaskPathId { get; set; }
    public Guid? AgentActionDefinitionId { get; set; }
    public AgentActionDefinitionDto? AgentActionDefinition { get; set; }
    public bool Enabled { get; set; } = true;
    public bool ContinueOnError { get; set; }
    public double? X { get; set; }
    public double? Y { get; set; }
    public int Timeout { get; set; }
    public AgentTaskPathNodeExecutionMode ExecutionMode { get; set; }
    public AgentTaskExecutionScope ExecutionSession { get; set; } = AgentTaskExecutionScope.User;
    public List<AgentTaskPathNodeConnectionDto>? ChildConnections { get; set; }
}
