/*
 * Binds the read-only base client to the agent types route with its DTO and list query type. It
 * adds no write operations of its own.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Queries;
using Pelbefen.Web.DTO.AgentsInventory.Queries;

namespace Pelbefen.Web.ApiClient
{
	public class AgentTypeClient : NewBaseReadClient<AgentTypeDto,
		GetAgentTypeListQuery>
	{
		public AgentTypeClient(WebApiClient client) : base(client, "api/AgentsInventory/AgentTypes") { }
	}
}
