/*
 * Abstract base for commands that add a node to a task path. The start and action commands inherit
 * every setting defined here. ParentNodeId is nullable, so a node can be created without a parent
 * id. Enabled defaults to true and ExecutionSession defaults to User when the caller leaves them
 * unset.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

public abstract class CreateAgentTaskPathNodeCommand : CreateCommand
{
    public Guid AgentTaskPathId { get; set; }
    public string Name { get; set; }
    public Guid? ParentNodeId { get; set; }
    public bool RunOnTrue { get; set; }
    public bool RunOnFalse { get; set; }
    public double? X { get; set; }
    public double? Y { get; set; }
    public string Condition { get; set; }
    public bool ContinueOnError { get; set; }
    public int Timeout { get; set; }
    public AgentTaskPathNodeExecutionMode ExecutionMode { get; set; }
    public bool Enabled { get; set; } = true;
    public AgentTaskExecutionScope ExecutionSession { get; set; } = AgentTaskExecutionScope.User;
}
