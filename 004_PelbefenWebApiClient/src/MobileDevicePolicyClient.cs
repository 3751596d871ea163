/*
 * Client for mobile device policies under api/AgentsInventory/MobileDevicePolicies. It adds
 * agent-scoped listing, assignment and unassignment to the generic base. An assignment is
 * addressed by the agent id and the policy id together.
 */
using Microsoft.AspNetCore.Http;

using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Client for managing mobile device policies and their agent assignments.
/// </summary>
public class MobileDevicePolicyClient(WebApiClient client) : NewBaseClient<
    MobileDevicePolicyDto,
    CreateMobileDevicePolicyCommand,
    UpdateMobileDevicePolicyCommand,
    GetMobileDevicePolicyListQuery>(client, "api/AgentsInventory/MobileDevicePolicies")
{
    public Task<ApiResponse<List<MobileDevicePolicyDto>>> GetAllAsync(HttpRequest request, Guid? agentId)
    {
        // Stores the agent filter on the inherited _queryDto before the base list call. A null
        // agentId is passed through.
        _queryDto.AgentId = agentId;
        return base.GetAllAsync(request);
    }

    public Task<ApiResponse<MobileDevicePolicyDto>> AssignToAgent(AssignMobileDevicePolicyToAgentCommand c)
    {
        // Posts the assignment command and returns the response typed as the assigned policy.
        return _client.PostAsync<MobileDevicePolicyDto>($"{_routeUri}/AssignToAgent", c);
    }

    public async Task<HttpStatusCode> RemoveAgentAssignment(Guid agentId, Guid policyId)
    {
        // Both ids go in the path, agent first, then policy.
        ApiResponse result = await _client.DeleteAsync($"{_routeUri}/RemoveAgentAssignment/{agentId}/{policyId}");
        // Only the status code is kept. The rest of the response is discarded.
        return result.StatusCode;
    }
}
