/*
 * Query, keyed by agent id, for the related-object counts of one agent.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;

public class GetMobileAgentRelatedObjectsCountQuery : BaseQuery
{
    public Guid AgentId { get; set; }
}
