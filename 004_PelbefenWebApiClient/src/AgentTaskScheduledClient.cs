/*
 * Adds a grid listing to the read-only client for scheduled agent tasks. The incoming HTTP
 * request's grid parameters are forwarded to the API.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled.Queries;
using Pelbefen.Utilities.Extensions;

using Microsoft.AspNetCore.Http;
namespace Pelbefen.Web.ApiClient
{
	public class AgentTaskScheduledClient : NewBaseReadClient<AgentTaskScheduledDto, GetAgentTaskScheduledQuery>
	{
		public AgentTaskScheduledClient(WebApiClient client) : base(client, "api/AgentsInventory/AgentTaskScheduled") { }

		public async Task<ApiResponse<List<AgentTaskScheduledInlineDto>>> GetAllForGrid(
			HttpRequest? request)
		{
			// viewDefinitionId is taken from the request's query string only when it is present
			// and parses as a Guid; otherwise it stays null. The grid parameters from
			// GetDataSourceRequestAsQueryParams are applied first, then this filter.
			var query = new GetAgentTaskScheduledInlineListQuery
			{
				ViewDefinitionId = request.Query.ContainsKey("viewDefinitionId") &&
					request.Query["viewDefinitionId"].ToString().IsGuid() ?
						new Guid(request.Query["viewDefinitionId"].ToString()) : null
			};

			return await _client.GetAsync<List<AgentTaskScheduledInlineDto>>($"{_routeUri}/AllForGrid"
				.SetQueryParams(request.GetDataSourceRequestAsQueryParams())
				.SetQueryParams(query));
		}
	}
}
