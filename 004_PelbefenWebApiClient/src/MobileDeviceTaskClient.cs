using Microsoft.AspNetCore.Http;

using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Client for managing mobile device tasks.
/// </summary>
/// <param name="client">The underlying WebApiClient.</param>
public class MobileDeviceTaskClient(WebApiClient client) : NewBaseClient<
    MobileDeviceTaskDto,
    CreateMobileDeviceTaskCommand,
    UpdateMobileDeviceTaskCommand,
    GetMobileDeviceTaskListQuery>(client, "api/AgentsInventory/MobileDeviceTasks")
{
    /// <summary>
    /// Gets all mobile device tasks for a specific agent.
    /// </summary>
    /// <param name="request">The HTTP request containing filter and pagination parameters.</param>
    /// <param name="agentId">The agent ID to filter tasks by.</param>
    /// <returns>List of mobile device tasks.</returns>
    public Task<ApiResponse<List<MobileDeviceTaskDto>>> GetAllAsync(HttpRequest request, Guid agentId)
    {
        // agentId cannot be null here, unlike the policy and profile clients, so tasks are always
        // filtered to one agent.
        _queryDto.AgentId = agentId;
        return base.GetAllAsync(request);
    }
}
