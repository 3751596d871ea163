/*
 * Fetches one task path node through the inherited single-item query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Queries;

public class GetAgentTaskPathNodeQuery : BaseQuery
{
}
