using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Queries;

using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Provides methods for managing agent action definitions, including creation, retrieval, updating, deletion, and
    /// grid-oriented queries. Extends the base client with support for optimized data retrieval scenarios tailored for
    /// UI consumption.
    /// </summary>
    /// <remarks>Inherits standard CRUD and queryable operations from the base client. The additional
    /// GetAllForGrid method offers specialized retrieval for use cases involving data grids, including support for
    /// filtering and pagination. All methods communicate with the configured remote API endpoint.</remarks>
    public class AgentActionDefinitionClient(WebApiClient client) : NewBaseClient<
        AgentActionDefinitionDto,
        CreateAgentActionDefinitionCommand,
        UpdateAgentActionDefinitionCommand, 
        GetAgentActionDefinitionListQuery>(client, "api/AgentsInventory/AgentActionDefinition")
    {
        /// <summary>
        /// Builds the grid URL from the incoming request's data-source parameters and then adds the
        /// inline query object.
        /// </summary>
        public async Task<ApiResponse<List<AgentActionDefinitionDto>>> GetAllForGrid(Microsoft.AspNetCore.Http.HttpRequest request)
        {
            var queryDto = new GetAgentActionDefinitionInlineListQuery();
            // viewDefinitionId is used only when it is present and parses as a Guid; otherwise the
            // filter stays unset and is removed as null.
            if (request.Query.ContainsKey("viewDefinitionId"))
            {
                var viewDefinitionId = (string?)request.Query["viewDefinitionId"] ?? "";
                if (viewDefinitionId.IsGuid())
                {
                    queryDto.ViewDefinitionId = new Guid(viewDefinitionId);
                }
            }
            var queryparams = request.GetDataSourceRequestAsQueryParams();
            // The grid parameters are added first, and queryDto's non-null values are appended
            // when the request is sent.
            var urlWithParams = (_routeUri + "/GetAllForGrid").SetQueryParams(queryparams, NullValueHandling.Remove);
            try
            {
                // Raises the timeout on the shared HttpClient for this long-running grid query;
                // any exception from setting it is ignored and the request goes ahead.
                _client.httpClient.Timeout= TimeSpan.FromMinutes(10);
            }
            catch (Exception ex)
            {
            }
            var response = await _client.GetAsync<List<AgentActionDefinitionDto>>(urlWithParams.SetQueryParams(queryDto, NullValueHandling.Remove).ToString());
            return response;


        }


    }
}
