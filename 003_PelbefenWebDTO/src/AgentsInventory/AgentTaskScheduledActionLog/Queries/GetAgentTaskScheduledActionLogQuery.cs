/*
 * Fetches one action-log entry through the inherited single-item query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog.Queries;

public class GetAgentTaskScheduledActionLogQuery : BaseQuery
{
}
