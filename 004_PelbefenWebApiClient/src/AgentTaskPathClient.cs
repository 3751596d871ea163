/*
 * Client for agent task paths, which are graphs of nodes joined by connections. Besides the
 * generic CRUD calls, it reads, creates, updates and removes nodes and connections under
 * sub-routes of the same base route. The base's _queryDto is sent whole only with
 * AllNodesWithObjects, GetConnection copies just its With value, and the other node and connection
 * reads send neither. Several sub-routes are built from nameof of the calling method, so renaming
 * such a method changes the URL it hits.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.ApiClient
{
    public class AgentTaskPathClient : NewBaseClient<AgentTaskPathDto,
         CreateAgentTaskPathCommand, UpdateAgentTaskPathCommand,
        GetAgentTaskPathQuery>
    {
        public AgentTaskPathClient(WebApiClient client) : base(client, "api/AgentsInventory/AgentTaskPath") { }

        public AgentTaskPathClient WithAgentActionDefinition()
        {
            AddWith("AgentActionDefinition");
            return this;
        }

        /// <summary>
        /// Hides the base AddWith so chained calls keep this client's type. A call made through a
        /// base-typed reference still runs the base version and returns the base type.
        /// </summary>
        public new AgentTaskPathClient AddWith(string value)
        {
            base.AddWith(value);
            return this;
        }

        /// <summary>
        /// A null path id is sent as a null filter. An empty DataQuery and _queryDto are merged in
        /// after the node filter, and Flurl's SetQueryParams turns each object's properties into
        /// query parameters, so a later object can overwrite a same-named earlier one.
        /// </summary>
        public async Task<ApiResponse<List<AgentTaskNodeDto>>> AllNodesWithObjects(Guid? agentTaskPathId = null)
        {
            var _queryParameters = new GetAgentTaskNodeListQuery()
            {
                AgentTaskPathId = agentTaskPathId
            };
            var _queryDataQuery = new Pelbefen.Utilities.DataQueries.DataQuery();

            return await _client.GetAsync<List<AgentTaskNodeDto>>($"{_routeUri}/GetAllNodes"
                .SetQueryParams(_queryParameters)
                .SetQueryParams(_queryDataQuery)
                .SetQueryParams(_queryDto));
        }

        /// <summary>
        /// Unlike AllNodesWithObjects, this sends only the node id and an empty DataQuery, without
        /// _queryDto.
        /// </summary>
        public async Task<ApiResponse<AgentTaskNodeDto>> GetNodeWithObjects(Guid id)
        {
            var _queryDataQuery = new Pelbefen.Utilities.DataQueries.DataQuery();
            var _queryParameters = new GetAgentTaskPathNodeQuery()
            {
                Id = id
            };

            return await _client.GetAsync<AgentTaskNodeDto>($"{_routeUri}/GetNode"
                .SetQueryParams(_queryParameters)
                .SetQueryParams(_queryDataQuery));
        }

        public async Task<ApiResponse<List<AgentTaskPathNodeConnectionDto>>> GetAllConnections(Guid? id)
        {
            var _queries = new GetAgentTaskPathNodeConnectionListQuery() { AgentTaskPathId = id };

            return await _client.GetAsync<List<AgentTaskPathNodeConnectionDto>>($"{_routeUri}/{nameof(GetAllConnections)}"
                .SetQueryParams(_queries)
                );

        }

        public async Task<ApiResponse<AgentTaskPathNodeConnectionDto>> GetConnection(Guid id)
        {
            var _queries = new GetAgentTaskPathNodeConnectionQuery() { Id = id, With= _queryDto.With };

            return await _client.GetAsync<AgentTaskPathNodeConnectionDto>($"{_routeUri}/{nameof(GetConnection)}"
                .SetQueryParams(_queries)
                ); 
        }

        /// <summary>
        /// Dispatches on the command's runtime type. An action command goes to
        /// CreateAgentTaskPathAction and a start-node command to CreateAgentTaskPathNodeStart, each
        /// cast to its derived type for the post. Any other subtype throws NotImplementedException
        /// before a request is made.
        /// </summary>
        public Task<ApiResponse<AgentTaskNodeDto>> CreateNode(CreateAgentTaskPathNodeCommand command)
        {
            if (command is CreateAgentTaskPathActionCommand)
            {
                return _client.PostAsync<AgentTaskNodeDto>(_routeUri + "/CreateAgentTaskPathAction",(CreateAgentTaskPathActionCommand)command);
            }

            if (command is CreateAgentTaskPathNodeStartCommand)
            {
                return _client.PostAsync<AgentTaskNodeDto>(_routeUri + "/CreateAgentTaskPathNodeStart",(CreateAgentTaskPathNodeStartCommand)command);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Only action update commands are routed, by POST to UpdateAgentTaskPathAction; any other
        /// subtype throws NotImplementedException.
        /// </summary>
        public Task<ApiResponse<AgentTaskNodeDto>> UpdateNode(UpdateAgentTaskPathNodeCommand command)
        {
            if (command is UpdateAgentTaskPathActionCommand)
            {
                return _client.PostAsync<AgentTaskNodeDto>(_routeUri + "/UpdateAgentTaskPathAction",(UpdateAgentTaskPathActionCommand)command);
            }

            throw new NotImplementedException();
        }

        public Task<ApiResponse<AgentTaskPathNodeConnectionDto>> CreateNodeConnection(CreateAgentTaskPathConnectionCommand command)
        {
            return _client.PostAsync<AgentTaskPathNodeConnectionDto>(_routeUri + $"/{nameof(CreateNodeConnection)}", command);
        }

        /// <summary>
        /// Connection updates go by PUT, whereas connection creation and node position updates use
        /// POST.
        /// </summary>
        public Task<ApiResponse<AgentTaskPathNodeConnectionDto>> UpdateNodeConnection(UpdateAgentTaskPathConnectionCommand command)
        {
            return _client.PutAsync<AgentTaskPathNodeConnectionDto>(_routeUri + $"/{nameof(UpdateNodeConnection)}", command);
        }

        public Task<ApiResponse> UpdateNodePositions(UpdateAgentTaskPathNodePositionsCommand command)
        {
            return _client.PostAsync(_routeUri + $"/{nameof(UpdateNodePositions)}", command);
        }

        /// <summary>
        /// The node id is a path segment, and the response is tagged as a Delete action before it
        /// is returned.
        /// </summary>
        public async Task<ApiResponse> RemoveNodeAsync(Guid id)
        {
            var result = await _client.DeleteAsync($"{_routeUri}/RemoveNode/{id}");
            result.ActionType = ApiActionType.Delete;
            return result;
        }

        /// <summary>
        /// A connection is identified by its two endpoint node ids, sent as fromId and toId query
        /// parameters; the response is tagged as Delete.
        /// </summary>
        public async Task<ApiResponse> RemoveNodeConnectionAsync(Guid fromId, Guid toId)
        {
            var result = await _client.DeleteAsync($"{_routeUri}/RemoveNodeConnection"
                .SetQueryParams(new { fromId, toId }));
            result.ActionType = ApiActionType.Delete;
            return result;
        }

    }
}
