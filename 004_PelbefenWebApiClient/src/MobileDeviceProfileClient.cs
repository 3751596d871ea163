/*
 * Client for mobile device profiles under api/AgentsInventory/MobileDeviceProfiles. It mirrors the
 * policy client: agent-scoped listing, assignment by command, and removal by agent and profile id.
 * These run on top of the generic create, update and list calls.
 */
using Microsoft.AspNetCore.Http;

using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Queries;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Client for managing mobile device profiles and their agent assignments.
/// </summary>
/// <param name="client">The underlying WebApiClient.</param>
public class MobileDeviceProfileClient(WebApiClient client) : NewBaseClient<
    MobileDeviceProfileDto,
    CreateMobileDeviceProfileCommand,
    UpdateMobileDeviceProfileCommand,
    GetMobileDeviceProfileListQuery>(client, "api/AgentsInventory/MobileDeviceProfiles")
{
    public Task<ApiResponse<List<MobileDeviceProfileDto>>> GetAllAsync(HttpRequest request, Guid? agentId)
    {
        // Sets AgentId on the inherited _queryDto so the base list call includes it. Null is
        // allowed and passed through.
        _queryDto.AgentId = agentId;
        return base.GetAllAsync(request);
    }

    public Task<ApiResponse<MobileDeviceProfileDto>> AssignToAgent(AssignMobileDeviceProfileToAgentCommand c)
    {
        // Sends the command to AssignToAgent and returns the response typed as the profile DTO.
        return _client.PostAsync<MobileDeviceProfileDto>($"{_routeUri}/AssignToAgent", c);
    }

    public async Task<HttpStatusCode> RemoveAgentAssignment(Guid agentId, Guid profileId)
    {
        // The DELETE path carries the agent id first and the profile id second. Swapping the
        // arguments targets a different pair.
        ApiResponse result = await _client.DeleteAsync($"{_routeUri}/RemoveAgentAssignment/{agentId}/{profileId}");
        // Callers get only the HTTP status code, not the response body.
        return result.StatusCode;
    }
}
