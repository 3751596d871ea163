/*
 * Calls the configuration item diagram endpoints on the route given to the base class: one read
 * that turns a grid data-source request into query parameters, and two writes that post commands.
 * Each method builds its URL from _routeUri, sends it through the shared _client and returns the
 * ApiResponse from that call as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.ApiClient.Extensions;


namespace Pelbefen.Web.ApiClient
{
    public class ConfigurationItemDiagramClient : NewBaseClient<ConfigurationItemDiagramDto, CreateConfigurationItemDiagramCommand, UpdateConfigurationItemDiagramCommand, GetConfigurationItemDiagramListDataQuery>
    {
        public ConfigurationItemDiagramClient(Client.WebApiClient client) : base(client, "api/cmdb/ConfigurationItemDiagrams")
        {

        }


        /// <summary>
        /// Get data for ListView as kendo grid expects (as  GetListDataModelAsync),
        /// Provide own query parameters from Form as kendo grid expects.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="q"></param>
        /// <returns></returns>
        public async Task<ApiResponse<List<ConfigurationItemDiagramDto>>> GetAllDiagramList(HttpRequest request, GetConfigurationItemDiagramListDataQuery q)
        {
            // The grid's data-source parameters are set first and the query object q is added to
            // the same URL by the next call; null values are dropped from both.
            var url = (_routeUri + "/GetDiagramListData")
                    .SetQueryParams(request.GetDataSourceRequestAsQueryParams(), NullValueHandling.Remove);

            var result = await _client.GetAsync<List<ConfigurationItemDiagramDto>>(url.SetQueryParams(q, NullValueHandling.Remove).ToString());

            return result;
        }


        public async Task<ApiResponse<CommandResult>> UpdateConfigurationItemDiagramData(Guid diagramId, string diagramData)
        {
            UpdateConfigurationItemDiagramDataCommand q = new() { Id = diagramId, DiagramData = diagramData };
            // The diagram command is sent as the JSON body of the POST to UpdateCIDiagramData.
            var result = await _client.PostAsync<CommandResult>(_routeUri + "/UpdateCIDiagramData", q);

            return result;
        }

        public async Task<ApiResponse<CommandResult>> SetCIPosition(Guid configurationItemId, bool positionFixed, decimal positionX, decimal positionY)
        {
            UpdateConfigurationItemPositionCommand q = new() { Id = configurationItemId, PositionFixed = positionFixed, PositionX = positionX, PositionY = positionY };
            var res = _routeUri + "/SetCIPosition";
            // Unlike UpdateConfigurationItemDiagramData, this command goes into the query string
            // with a null POST body, so the endpoint must read the id, fixed flag and coordinates
            // from the URL.
            return await _client.PostAsync<CommandResult>(res.SetQueryParams(q, NullValueHandling.Remove).ToString(), null);
        }
    }
}
