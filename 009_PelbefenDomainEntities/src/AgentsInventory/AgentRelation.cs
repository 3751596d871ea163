/*
 * Ties a required AgentId to an optional conditional group Guid, with no navigations.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class AgentRelation : BaseModel
    {
        public Guid AgentId { get; set; }
        public virtual Guid? AgentConditionalGroupId { get; set; }
    }
}
