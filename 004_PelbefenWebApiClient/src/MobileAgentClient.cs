/*
 * Client for mobile agents under api/AgentsInventory/MobileAgents. It builds on a read-only base,
 * so it offers no create or update calls. Each extra method fills a query object from its
 * arguments. Flurl serializes that object's properties into the query string of a GET to a named
 * sub-route. The typed result is then returned.
 */
using Flurl;

using Microsoft.AspNetCore.Http;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

public class MobileAgentClient : NewBaseReadClient<AgentDto, GetAgentQuery>
{
    public MobileAgentClient(WebApiClient client) : base(client, "api/AgentsInventory/MobileAgents") { }

    /// <summary>
    /// Fetches transfer data for one agent, aggregated over the period given by timePeriod. Both
    /// values are sent as query parameters.
    /// </summary>
    public async Task<AggregatedMobileDeviceTransferDataDto> GetAggregatedMobileDeviceTransferData(
        Guid agentId, TimePeriodEnum timePeriod)
    {
        GetAggregatedMobileDeviceTransferDataQuery query = new GetAggregatedMobileDeviceTransferDataQuery
        {
            AgentId = agentId,
            TimePeriod = timePeriod
        };
        return await _client.GetAsync<AggregatedMobileDeviceTransferDataDto>(
            $"{_routeUri}/GetAggregatedMobileDeviceTransferData".SetQueryParams(query).ToString());
    }

    /// <summary>
    /// Returns counts of objects related to the agent. Only AgentId is sent.
    /// </summary>
    public async Task<MobileAgentRelatedObjectsCountDto> GetMobileAgentRelatedObjectsCount(Guid agentId)
    {
        GetMobileAgentRelatedObjectsCountQuery query = new GetMobileAgentRelatedObjectsCountQuery
        {
            AgentId = agentId,
        };
        return await _client.GetAsync<MobileAgentRelatedObjectsCountDto>(
            $"{_routeUri}/GetMobileAgentRelatedObjectsCount".SetQueryParams(query).ToString());
    }

    /// <summary>
    /// connectivityType is passed through as a raw int and the server answers with a single bool.
    /// No check on the value happens here.
    /// </summary>
    public async Task<bool> GetMobileAgentConnectivityState(Guid agentId, int connectivityType)
    {
        GetMobileAgentConnectivityStateQuery queryDto = new GetMobileAgentConnectivityStateQuery()
        {
            AgentId = agentId,
            ConnectivityType = connectivityType
        };
        var url = $"{this._routeUri}/GetMobileAgentConnectivityState";

        // Query parameters are added to the route at call time, so the url variable itself stays
        // parameter-free.
        return await this._client.GetAsync<bool>(url.SetQueryParams(queryDto).ToString());
    }
}
