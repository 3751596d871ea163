/*
 * Full CRUD client for scheduled task run logs, with two extras: starting a log for a queued task
 * and a filtered grid listing. The grid listing returns scheduled action log rows, not run logs.
 * These are narrowed by any of the optional log, schedule and agent ids, plus a view definition
 * read from the current request.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;

namespace Pelbefen.Web.ApiClient
{
	public class AgentTaskScheduledLogClient : NewBaseClient<AgentTaskScheduledLogDto,
        CreateAgentTaskScheduledLogCommand, UpdateAgentTaskScheduledLogCommand,
		GetAgentTaskScheduledLogQuery>
	{
		public AgentTaskScheduledLogClient(WebApiClient client) : base(client, "api/AgentsInventory/AgentTaskScheduledLog") { }


		/// <summary>
		/// Posts only the queue id, wrapped in a start command, to StartForQueue and returns the
		/// log the server creates.
		/// </summary>
		public async Task<ApiResponse<AgentTaskScheduledLogDto>> StartForQueueAsync(Guid agentTaskQueueId)
        {
            return await _client.PostAsync<AgentTaskScheduledLogDto>($"{this._routeUri}/StartForQueue", new StartAgentTaskScheduledLogCommand()
            {
                AgentTaskQueueId = agentTaskQueueId
            });
        }

 
		public async Task<ApiResponse<List<AgentTaskScheduledActionLogInlineDto>>> GetAllForGrid(
			HttpRequest? request,
            Guid? agentTaskScheduledLogId = null,
            Guid? agentTaskScheduledId = null,
            Guid? agentId = null)
		{
			// Null id arguments are passed through as null filters. viewDefinitionId is used only
			// when it is present in the request's query string and is a valid Guid; otherwise it
			// is null.
			var query = new GetAgentTaskScheduledLogInlineListQuery()
            {
                AgentTaskScheduledLogId = agentTaskScheduledLogId,
                AgentTaskScheduledId = agentTaskScheduledId,
                AgentId = agentId,
                ViewDefinitionId = request.Query.ContainsKey("viewDefinitionId") &&
                    request.Query["viewDefinitionId"].ToString().IsGuid() ?
                        new Guid(request.Query["viewDefinitionId"].ToString()) : null
            };

			return await _client.GetAsync<List<AgentTaskScheduledActionLogInlineDto>>($"{_routeUri}/AllForGrid"
				.SetQueryParams(request.GetDataSourceRequestAsQueryParams())
				.SetQueryParams(query));
		}
	}
}
