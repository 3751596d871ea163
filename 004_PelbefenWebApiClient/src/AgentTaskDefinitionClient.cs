/*
 * Points the generic CRUD client base at the agent task definition route and adds one fluent
 * option that asks for related data to be included.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Queries;

namespace Pelbefen.Web.ApiClient
{
	public class AgentTaskDefinitionClient : NewBaseClient<AgentTaskDefinitionDto,
        CreateAgentTaskDefinitionCommand, UpdateAgentTaskDefinitionCommand,
        GetAgentTaskDefinitionQuery>
    {
        public AgentTaskDefinitionClient(WebApiClient client) : base(client, "api/AgentsInventory/AgentTaskDefinition") { }

        /// <summary>
        /// Registers "AgentTaskPath" through the base AddWith and returns the same instance, so it
        /// can be chained before a fetch.
        /// </summary>
        public AgentTaskDefinitionClient WithAgentTaskPath()
        {
            AddWith("AgentTaskPath");
            return this;
        }
	}
}
