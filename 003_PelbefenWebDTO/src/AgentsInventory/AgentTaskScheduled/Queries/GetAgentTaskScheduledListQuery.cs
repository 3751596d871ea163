/*
 * Lists scheduled executions using only the inherited list-query fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled.Queries;

public class GetAgentTaskScheduledListQuery : BaseListQuery
{

}
