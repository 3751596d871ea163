/*
 * Attribute value whose Parent is an Agent; it adds no members.
 */
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.CMDB.Attributes;


namespace Pelbefen.Domain.Entities.CMDB.Agents;

public class AgentAttributeValue : AttributeValue<Agent>
{
}
