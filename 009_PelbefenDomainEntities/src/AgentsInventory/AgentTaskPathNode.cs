/*
 * A node in a task path graph. It optionally points to an action definition, belongs to a path,
 * and links to other nodes through connection records kept in its child and parent lists. It also
 * holds X/Y values, a timeout, an error-continuation flag and an execution mode.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.AgentsInventory;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    /// <summary>
    /// An action to be executed on an agent/Agent.
    /// </summary>
    public class AgentTaskPathNode : BaseModel
    {
        public string Name { get; set; }

        public Guid? AgentActionDefinitionId { get; set; }
        public virtual AgentActionDefinition AgentActionDefinition { get; set; }

        public virtual Guid? AgentTaskPathId { get; set; }
        public virtual AgentTaskPath AgentTaskPath { get; set; }

        /// <summary>
        /// Both connection lists start empty rather than null, so connections can be added to a new
        /// node without a null check.
        /// </summary>
        public virtual List<AgentTaskPathNodeConnection> ChildConnections { get; set; } = new List<AgentTaskPathNodeConnection>();
        public virtual List<AgentTaskPathNodeConnection> ParentConnections { get; set; } = new List<AgentTaskPathNodeConnection>();

        /// <summary>
        /// New nodes start enabled and run in the System execution scope unless these defaults are
        /// overwritten.
        /// </summary>
        public bool Enabled { get; set; } = true;

        public double? X { get; set; }
        public double? Y { get; set; }
        public bool ContinueOnError { get; set; }


        public int Timeout { get; set; }
        public AgentTaskPathNodeExecutionMode ExecutionMode { get; set; }

        /// <summary>
        /// Computed and not stored: a node with an AgentActionDefinitionId is Shell, and one
        /// without is Condition. Clearing the key changes the type.
        /// </summary>
        [NotMapped]
        public AgentTaskPathNodeType NodeType => AgentActionDefinitionId.HasValue ? AgentTaskPathNodeType.Shell : AgentTaskPathNodeType.Condition;
        public AgentTaskExecutionScope ExecutionSession { get; set; } = AgentTaskExecutionScope.System;
    }
}
