/*
 * Lists scheduled-run logs using only the inherited list-query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;

public class GetAgentTaskScheduledLogListQuery : BaseListQuery
{
}
