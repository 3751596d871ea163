/*
 * A directed edge between two path nodes, from ParentNodeId to ChildNodeId, with both keys
 * required. It carries an optional Condition string and is the item type of the nodes'
 * ChildConnections and ParentConnections lists.
 */
using Pelbefen.Domain.Entities.Common;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class AgentTaskPathNodeConnection : BaseModel
    {

        public Guid ChildNodeId { get; set; }

        public virtual AgentTaskPathNode ChildNode { get; set; }

        public Guid ParentNodeId { get; set; }

        public virtual AgentTaskPathNode ParentNode { get; set; }

        public string Condition { get; set; }
    }
}
