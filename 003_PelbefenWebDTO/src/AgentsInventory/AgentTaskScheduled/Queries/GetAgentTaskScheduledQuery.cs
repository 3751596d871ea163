/*
 * Fetches one scheduled execution through the inherited single-item query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled.Queries;

public class GetAgentTaskScheduledQuery : BaseQuery
{
}
