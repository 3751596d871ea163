using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.AgentsInventory;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    /// <summary>
    /// A group of actions that are executed/path on an agent/Agent. It replaces the AgentTask.
    /// </summary>
    public class AgentTaskPath : BaseModel
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public List<AgentTaskPathNode> AgentTaskPathNodes { get; set; }
    }
}
