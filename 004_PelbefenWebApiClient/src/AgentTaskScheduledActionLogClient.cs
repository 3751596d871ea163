/*
 * Extends the read-only base client for scheduled action log entries with a single create call.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog.Queries;
namespace Pelbefen.Web.ApiClient
{
	public class AgentTaskScheduledActionLogClient : NewBaseReadClient<AgentTaskScheduledActionLogDto, 
		GetAgentTaskScheduledActionLogQuery>
	{
		public AgentTaskScheduledActionLogClient(WebApiClient client) : base(client, "api/AgentsInventory/AgentTaskScheduledActionLog") { }


		/// <summary>
		/// Creation posts the command to the route root itself rather than to a named sub-path, and
		/// returns the created entry.
		/// </summary>
		public async Task<ApiResponse<AgentTaskScheduledActionLogDto>> CreateAsync(CreateAgentTaskScheduledActionLogCommand command)
		{
			return  await _client.PostAsync<AgentTaskScheduledActionLogDto>(_routeUri, command);
		}


	}
}
