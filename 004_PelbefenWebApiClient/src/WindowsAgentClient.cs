/*
 * Sends a Windows agent's calls to the server under the WindowsAgents route, covering
 * registration, scans, sessions, pings and remote-desktop requests. Each method joins an action
 * name to the base route and hands its payload to the wrapped WebApiClient's GetAsync, PostAsync
 * or PutAsync, returning that ApiResponse unchanged. The class keeps no state of its own beyond
 * that client and the route. The authentication token and the longer MSRA timeout are applied to
 * the client itself rather than stored here.
 */
using Flurl;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Commands;

namespace Pelbefen.Web.ApiClient;

public class WindowsAgentClient
{
    private WebApiClient client;
    /// <summary>
    /// Relative route; every method appends a slash and an action name by plain string
    /// concatenation, so the value must not end with a slash or the URLs would contain a double
    /// slash.
    /// </summary>
    private string baseAddress = "api/AgentsInventory/WindowsAgents";

    public WindowsAgentClient(WebApiClient client)
    {
        this.client = client;
    }

    public async Task<ApiResponse> GetWindowsAgentInstaller()
    {
        return await client.GetAsync(baseAddress + "/DownloadInstallerWindows");
    }

    public Task<ApiResponse<string>> GetServerKeyFingerprint()
    {
        return client.GetAsync<string>(baseAddress + "/GetServerKeyFingerprint");
    }


    public async Task<ApiResponse<List<string>>> GetAuthenticatorServersOnline(Guid dralaDexId)
    {
        // The anonymous object sends its member name, dralaDexId, as the query parameter
        // name.
        return await client.GetAsync<List<string>>((baseAddress + "/GetAuthenticatorServersOnline").SetQueryParams(new { dralaDexId }));
    }

    /// <summary>
    /// The request goes out as POST because of PostAsync, not because of this MVC attribute;
    /// methods below without the attribute that call PostAsync post the same way.
    /// </summary>
    [HttpPost]
    public async Task<ApiResponse<string>> RequestVncPassword(AgentDesktopRequestVncPasswordCommand command)
    {
        return await client.PostAsync<string>(baseAddress + "/RequestVncPassword", command);
    }

    [HttpPost]
    public async Task<ApiResponse> StartReverseVncConnection(AgentDesktopStartVncConnectionCommand command)
    {
        return await client.PostAsync(baseAddress + "/StartReverseVncConnection", command);
    }

    [HttpPost]
    public async Task<ApiResponse> StartWebRtcRemoteDesktopSession(AgentDesktopStartWebRtcRemoteDesktopSessionCommand command)
    {
        return await client.PostAsync(baseAddress + "/StartWebRtcRemoteDesktopSession", command);
    }

    [HttpPost]
    public async Task<ApiResponse> AssignConfiguration(WindowsAgentAssignConfigurationGroupCommand command)
    {
        return await client.PostAsync(baseAddress + "/AssignConfiguration", command);
    }

    public Task<ApiResponse> ChangeRegistrationStatus(ChangeAgentRegistrationStatusCommand command)
    {
        return client.PostAsync(baseAddress + "/ChangeRegistrationStatus", command);
    }

    public async Task<ApiResponse<List<MsraInvitationDto>>> RequestMsraInvitation(RequestMsraInvitationCommand c)
    {
        // HttpClient throws if Timeout is changed after its first request has started, and the
        // empty catch swallows that, leaving the old timeout in place. When the change succeeds it
        // is never reverted, so the five minutes also apply to later requests on that HttpClient.
        try { client.httpClient.Timeout = TimeSpan.FromMinutes(5); } catch { }
        return await client.PostAsync<List<MsraInvitationDto>>(baseAddress + "/RequestMsraInvitation", c);
    }

    public async Task<ApiResponse> OfferMsraHelp(OfferMsraHelpCommand c)
    {
        return await client.PostAsync(baseAddress + "/OfferMsraHelp", c);
    }

    public async Task<ApiResponse<List<RemoteDesktopInfoDto>>> RemoteDesktopInfo(GetAgentDesktopRemoteDesktopInfoQuery c)
    {
        // Flurl turns each public property of the query object into a query parameter named after
        // that property.
        return await client.GetAsync<List<RemoteDesktopInfoDto>>((baseAddress + "/RemoteDesktopInfo").SetQueryParams(c));
    }

    public async Task<ApiResponse<AgentRegistrationResultDto>> Register(WindowsAgentRegisterCommand c)
    {
        // Registration is sent as PUT, while the status lookup below POSTs its command instead.
        return await client.PutAsync<AgentRegistrationResultDto>(baseAddress + "/RegisterAgent", c);
    }

    public Task<ApiResponse<AgentRegistrationResultDto>> GetRegistrationStatus(GetAgentRegistrationStatusCommand command)
    {
        return client.PostAsync<AgentRegistrationResultDto>(baseAddress + "/GetRegistrationStatus", command);
    }

    public async Task<ApiResponse> SendHardwareScan(CreateWindowsHardwareScanCommand c)
    {
        return await client.PutAsync(baseAddress + "/SendWindowsHardwareScan", c);
    }

    public async Task<ApiResponse> UpdateSession(WindowsAgentUpdateSessionCommand c)
    {
        return await client.PutAsync(baseAddress + "/UpdateSession", c);
    }

    public async Task<ApiResponse> SendSoftwareScan(CreateWindowsSoftwareScanCommand c)
    {
        return await client.PutAsync(baseAddress + "/SendWindowsSoftwareScan", c);
    }

    public void SetAuthenticationToken(string authenticationToken)
    {
        // Hands the token to the wrapped WebApiClient, the same instance every method in this
        // class sends through.
        client.SetAuthenticationToken(authenticationToken);
    }

    public async Task<ApiResponse> Ping(Guid agentId)
    {
        // Wraps the single agent id in a one-element list, because the ping command carries a
        // collection of agent ids.
        return await client.PutAsync(baseAddress + "/Ping", new WindowsAgentPingCommand() { PelbefenAgentIds = [agentId] });
    }

    public async Task<ApiResponse> SendWebRtcSignal(SendWebRtcSignalCommand c)
    {
        return await client.PostAsync(baseAddress + "/SendWebRtcSignal", c);
    }

    public Task<ApiResponse<AgentDto>> LiquidateAgent(LiquidateAgentCommand c)
    {
        return client.PostAsync<AgentDto>(baseAddress + "/LiquidateAgent", c);
    }
}
