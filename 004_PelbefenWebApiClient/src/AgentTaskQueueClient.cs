/*
 * Reads and updates the task queue entries for an agent through a hand-built client over
 * WebApiClient rather than the generic base. The read asks the server to include each queue's task
 * path, with its nodes' action definitions and child connections, so the caller gets the whole
 * graph in one request.
 */
using Flurl;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues.Queries;

namespace Pelbefen.Web.ApiClient
{
	public class AgentTaskQueueClient
	{
		private readonly WebApiClient apiClient;
		private string routeUri = "api/AgentsInventory/AgentTaskQueue";

		public AgentTaskQueueClient(WebApiClient apiClient)
		{
			this.apiClient = apiClient;
		}

		public async Task<List<AgentTaskQueueDto>> GetAllForAgentAsync(AgentTaskQueueStatus? status)
		{
            var parameters = new GetAgentTaskQueueForAgent()
            {
                Status = status,
            };
            // Include paths are dotted property chains built with nameof, for example
            // AgentTaskPath.AgentTaskPathNodes.AgentActionDefinition, so renaming those DTO
            // properties changes what is requested.
            parameters.AddWith($"{nameof(AgentTaskQueueDto.AgentTaskPath)}.{nameof(AgentTaskPathDto.AgentTaskPathNodes)}.{nameof(AgentTaskNodeDto.AgentActionDefinition)}");
            parameters.AddWith($"{nameof(AgentTaskQueueDto.AgentTaskPath)}.{nameof(AgentTaskPathDto.AgentTaskPathNodes)}.{nameof(AgentTaskNodeDto.ChildConnections)}");

            return await apiClient.GetAsync<List<AgentTaskQueueDto>>(routeUri
                .AppendPathSegment("GetAllForAgent")
                .SetQueryParams(parameters));
		}

        /// <summary>
        /// Status updates go by PUT to UpdateStatus, and the response is tagged as an Update
        /// action.
        /// </summary>
        public async Task<ApiResponse> UpdateAsync(UpdateTaskQueueStatusCommand command)
        {
            Pelbefen.Web.ApiClient.Client.ApiResponse response = await apiClient.PutAsync(routeUri.AppendPathSegment("UpdateStatus"), command);
            response.ActionType = ApiActionType.Update;
            return response;
        }


    }
}
