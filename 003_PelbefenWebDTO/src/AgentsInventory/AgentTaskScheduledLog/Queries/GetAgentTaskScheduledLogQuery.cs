/*
 * Fetches one scheduled-run log through the inherited single-item query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;

public class GetAgentTaskScheduledLogQuery : BaseQuery
{
}
