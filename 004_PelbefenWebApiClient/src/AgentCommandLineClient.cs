/*
 * Runs a command line on one agent: Execute posts the command, working directory and timeout as a
 * request body to the Execute action, with the agent id in the query string, and returns the typed
 * execution result.
 */
using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.ApiClient;

public class AgentCommandLineClient
{
    private readonly WebApiClient client;
    private readonly string baseAddress = "api/AgentsInventory/AgentCommandLine";

    public AgentCommandLineClient(WebApiClient client)
    {
        this.client = client;
    }

    /// <summary>
    /// workingDirectory may be null and timeoutSeconds is passed through unchanged; no range check
    /// happens here.
    /// </summary>
    public Task<ApiResponse<RemoteCommandLineExecuteResultDto>> Execute(Guid agentId, string command,
        string? workingDirectory, int timeoutSeconds)
    {
        return client.PostAsync<RemoteCommandLineExecuteResultDto>(
            $"{baseAddress}/Execute".SetQueryParam("agentId", agentId),
            new RemoteCommandLineExecuteRequestDto
            {
                Command = command,
                WorkingDirectory = workingDirectory,
                TimeoutSeconds = timeoutSeconds
            });
    }
}
