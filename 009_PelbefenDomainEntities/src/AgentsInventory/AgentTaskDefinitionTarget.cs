/*
 * One target of a task definition. The definition key is required, and the agent, organizational
 * structure and conditional group keys are each optional.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class AgentTaskDefinitionTarget : BaseModel
    {
        public Guid AgentTaskDefinitionId { get; set; }
        public virtual AgentTaskDefinition AgentTaskDefinition { get; set; }

        public Guid? AgentId { get; set; }
        public virtual Agent Agent { get; set; }

        public Guid? OrganizationalStructureId { get; set; }
        public virtual Guid? AgentConditionalGroupId { get; set; }
    }
}
