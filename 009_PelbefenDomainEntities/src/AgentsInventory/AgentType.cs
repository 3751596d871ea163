/*
 * A category of agent with a name, a description and an optional SystemCode. Agent holds the other
 * side of this link, and the constructor gives each instance a fresh Guid Id.
 */
using Pelbefen.Domain.Entities.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class AgentType : BaseModel
    {
        public string Name { get;  set; }

        public string Description { get;  set; }

        public Guid? SystemCode { get; set; }

        public virtual ICollection<Agent> Agent { get; set; }
        public AgentType()
        {
            this.Id = Guid.NewGuid();
        }
    }
}
