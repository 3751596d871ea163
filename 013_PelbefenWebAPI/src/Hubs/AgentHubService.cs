/*
 * Turns calls from the rest of the API into SignalR calls to connected agents. Most methods look
 * up the agent's connection id in the ConnectionMapper that AgentHub fills on connect. They then
 * invoke the matching IAgentClient method on that one connection and hand back the agent's reply
 * task unchanged. UploadFile and SendChatMessage first check for a blank connection id and answer
 * with InternalServerError themselves. Domain queries can pick an agent by probing every
 * connection of one dralaDex id. The WebRTC signalling methods send to a group on a separate hub
 * instead of to one agent.
 */
using Microsoft.AspNetCore.SignalR;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.DesktopAgents;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.DeviceDiscoveries;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;
using Pelbefen.Web.DTO.Settings.DomainController;

namespace Pelbefen.Web.API.Hubs;

public class AgentHubService : IAgentHubService
{
    /// <summary>
    /// Typed context for AgentHub; a client method with a result runs on the agent, and its answer
    /// completes the task returned here.
    /// </summary>
    private readonly IHubContext<AgentHub, IAgentClient> agentHub;
    /// <summary>
    /// Untyped context used only by SendOffer, SendAnswer and SendIce, which name the client method
    /// as a string.
    /// </summary>
    private readonly IHubContext<AgentWebRtcHub> agentWebRtcHub;
    private readonly IHubContext<WebRtcWebConsoleHub> consoleHub;
    /// <summary>
    /// Shared with AgentHub; it turns agent id strings into connection ids and lists every tracked
    /// connection with its dralaDex id.
    /// </summary>
    private readonly ConnectionMapper connectionMapper;

    public AgentHubService(IHubContext<AgentHub, IAgentClient> agentHub, IHubContext<AgentWebRtcHub> agentWebRtcHub, 
        IHubContext<WebRtcWebConsoleHub> consoleHub, ConnectionMapper connectionMapper)
    {
        this.agentHub = agentHub;
        this.agentWebRtcHub = agentWebRtcHub;
        this.consoleHub = consoleHub;
        this.connectionMapper = connectionMapper;
    }

    public void ConfigurationChanged()
    {
        // Goes to every connection on AgentHub whatever its dralaDex id, so no agent id or mapper
        // lookup is involved.
        this.agentHub.Clients.All.ConfigurationChanged();
    }

    public void TaskQueueChanged(Guid agentId)
    {
        // Only the agent's current connection is notified, and no reply is passed back to the
        // caller.
        this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).TaskQueueChanged();
    }

    public Task<RemoteDesktopInfoDto> GetRemoteDesktopInfo(Guid agentId)
    {
        // Like the methods below it, this awaits nothing itself; the returned task completes when
        // the agent answers.
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetRemoteDesktopInfo();
    }

    public Task<AgentResponse<List<RemoteFileManagerEntryDto>>> ReadFiles(Guid agentId, RemoteFileManagerReadRequestDto request)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).ReadFiles(request);
    }

    public Task<AgentResponse<RemoteFileManagerEntryDto>> CreateDirectory(Guid agentId, RemoteFileManagerCreateDirectoryRequestDto request)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).CreateDirectory(request);
    }

    public Task<AgentResponse<RemoteFileManagerEntryDto>> RenameFileSystemEntry(Guid agentId, RemoteFileManagerRenameRequestDto request)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).RenameFileSystemEntry(request);
    }

    public Task<AgentResponse> DeleteFileSystemEntry(Guid agentId, RemoteFileManagerDeleteRequestDto request)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).DeleteFileSystemEntry(request);
    }

    public Task<AgentResponse<RemoteFileManagerEntryDto>> UploadFile(Guid agentId, RemoteFileManagerUploadRequestDto request)
    {
        var connectionId = connectionMapper.GetConnectionId(agentId.ToString());
        // A null or blank id from the mapper is answered here with InternalServerError, and
        // nothing is sent.
        if (string.IsNullOrWhiteSpace(connectionId))
            return Task.FromResult(new AgentResponse<RemoteFileManagerEntryDto>(ResultStatus.InternalServerError));

        return this.agentHub.Clients.Client(connectionId).UploadFile(request);
    }

    public Task<AgentResponse<RemoteFileManagerFileInfoDto>> DownloadFile(Guid agentId, RemoteFileManagerDownloadRequestDto request)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).DownloadFile(request);
    }

    public Task<AgentResponse> StartDownloadFile(Guid agentId, RemoteFileManagerDownloadRequestDto request)
    {
        // Unlike DownloadFile, the reply is only a status, with no file info in it.
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).StartDownloadFile(request);
    }

    public Task<AgentResponse<RemoteCommandLineExecuteResultDto>> ExecuteCommandLine(Guid agentId, RemoteCommandLineExecuteRequestDto request)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).ExecuteCommandLine(request);
    }

    public Task<AgentResponse<RemoteMsiInstallationResultDto>> InstallMsi(Guid agentId, RemoteMsiInstallationRequestDto request)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).InstallMsi(request);
    }

    public Task<AgentResponse> SendChatMessage(Guid agentId, RemoteChatMessageRequestDto request)
    {
        var connectionId = connectionMapper.GetConnectionId(agentId.ToString());
        // Same guard as in UploadFile: without a connection id, the error response is built
        // locally.
        if (string.IsNullOrWhiteSpace(connectionId))
            return Task.FromResult(new AgentResponse(ResultStatus.InternalServerError));

        return this.agentHub.Clients.Client(connectionId).SendChatMessage(request);
    }

    public Task<bool> Ping(Guid agentId)
    {
        // The agent's boolean reply is the result, so a missing or slow agent shows up only
        // through the task.
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).Ping();
    }

    public Task<AgentResponse<string>> RequestVncPassword(Guid agentId, string sessionId, string requestAuthor)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).RequestVncPassword(sessionId, requestAuthor);
    }

    public Task<AgentResponse> StartReverseVncConnection(Guid agentId, string sessionId, string address, string password)
    {
        // The agent-side method is StartVncConnection; session id, address and password are passed
        // on in the same order.
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).StartVncConnection(sessionId, address, password);
    }

    public Task<AgentResponse> StartWebRtcRemoteDesktopSession(Guid agentId, string sessionId, string room, List<WebRtcIceServerDto> iceServers)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).StartWebRtcRemoteDesktopSession(sessionId, room, iceServers);
    }

    public Task<AgentResponse<MsraInvitationDto>> GetMsraInvitation(Guid agentId, string sessionId, string password, string requestAuthor)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetMsraInvitation(sessionId, password, requestAuthor);
    }

    public Task<AgentResponse> OfferMsraHelp(Guid agentId, string sessionId, string targetIp, string targetAccount)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).OfferMsraHelp(sessionId, targetIp, targetAccount);
    }

    public Task<AgentResponse<List<DomainUserDto>>> GetNodeUsers(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "")
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetNodeUsers(domain, baseDistinguishedName, ldapFilter);
    }

    public Task<AgentResponse<List<DomainUserGroupDto>>> GetNodeUserGroups(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "")
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetNodeUserGroups(domain, baseDistinguishedName, ldapFilter);
    }

    public Task<AgentResponse<List<DomainOrganizationalUnitDto>>> GetNodeOrganizationUnits(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "")
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetNodeOrganizationUnits(domain, baseDistinguishedName, ldapFilter);
    }

    public Task<AgentResponse<List<DomainWorkstationDto>>> GetNodeWorkstations(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "")
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetNodeWorkstations(domain, baseDistinguishedName, ldapFilter);
    }

    public Task<AgentResponse<List<DomainConfigurationItemDto>>> GetNodeConfigurationItems(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "")
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetNodeConfigurationItems(domain, baseDistinguishedName, ldapFilter);
    }

    public Task<AgentResponse<DirectoryNodeDto>> GetNodeChilds(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetNodeChilds(domain, baseDistinguishedName);
    }

    public Task<AgentResponse<DirectoryNodeDto>> GetNode(Guid agentId, DomainControllerWithPasswordDto domain, string dn)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetNode(domain, dn);
    }

    public Task<AgentResponse<List<DirectoryAttributeDto>>> GetUserAttributes(Guid agentId, DomainControllerWithPasswordDto domain)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetUserAttributes(domain);
    }

    public Task<AgentResponse<List<DirectoryAttributeDto>>> GetContactAttributes(Guid agentId, DomainControllerWithPasswordDto domain)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetContactAttributes(domain);
    }

    public Task<AgentResponse<List<DirectoryAttributeDto>>> GetWorkstationAttributes(Guid agentId, DomainControllerWithPasswordDto domain)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetWorkstationAttributes(domain);
    }

    public Task<AgentResponse> AddAttributeValue(Guid agentId, DomainControllerWithPasswordDto domain, string dn, string attributeName, string attributeValue)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).AddAttributeValue(domain, dn, attributeName, attributeValue);
    }

    /// <summary>
    /// Okay this is a bit tricky. We need to iterate over all agent connection and see which agents can provide a successful
    /// bind. Then one of those will be selected to proceed with the query.
    /// </summary>
    /// <param name="dralaDexId"></param>
    /// <param name="domainController"></param>
    /// <returns></returns>
    public async Task<Guid?> GetFirstAgentConnectedToDomain(Guid dralaDexId, DomainControllerWithPasswordDto domainController)
    {
        // The mapper's connection list is walked in its own order, and each probe is awaited
        // before the next, so the total wait grows with every agent that fails or answers false.
        var connectionIds = connectionMapper.Connections;
        foreach (var connection in connectionIds)
        {
            // Connections of another dralaDex id are never probed.
            if (connection.DralaDexId != dralaDexId)
            {
                continue;
            }

            try
            {
                // Ensure all agents are in the same domain
                var testResult = await this.agentHub.Clients.Client(connection.ConnectionId).TastLdapConnection(domainController);
                // The first agent answering true wins and no later agent is asked; for example,
                // with A (other dralaDex id), B (throws) and C (true), A is skipped, B's error is
                // swallowed and C's id is returned.
                if (testResult)
                {
                    // The winning connection is mapped back to its agent id through the mapper.
                    return connectionMapper.GetUserIdForConnectionId(connection.ConnectionId);
                }
            }
            catch
            {
                // fail silently. If it is not possible that that agent could not retrieve the test. So just try another agent.
            }
        }

        // Reached when no connection matches the dralaDex id, or every probe threw or answered
        // false.
        return null;
    }

    public List<Guid> GetConnectedAgentIds(List<Guid> agentIds)
    {
        // Keeps input order and duplicates and drops ids for which the mapper gives null; an empty
        // list yields an empty list.
        return agentIds.Where(agentId => connectionMapper.GetConnectionId(agentId.ToString()) != null).ToList();
    }

    public async Task<bool> TestLdapConnection(
        Guid dralaDexId,
        Guid agentId,
        DomainControllerWithPasswordDto domainController)
    {
        try
        {
            // The lookup sits inside the try, so an exception from it or from the agent call
            // becomes false.
            var connectionId = connectionMapper.GetConnectionId(agentId.ToString());

            // Ensure all agents are in the same domain
            var testResult = await this.agentHub.Clients.Client(connectionId).TastLdapConnection(domainController);
            return testResult;
        }
        catch
        {
            // fail silently. If it is not possible that that agent could not retrieve the test. So just try another agent.
            return false;
        }
    }

    public Task<string?> GetAuthenticatedUsername(Guid agentId, string token)
    {
        // The token goes to the agent unchanged, and its reply is the user name or null.
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetAuthenticatedUserName(token);
    }

    public Task<AgentResponse<List<DeviceBasicDataDto>>> DeviceDiscoveryScanAsync(Guid agentId, IPv4NetworkDto network, SNMPSettingsDto settings)
    {
        return this.agentHub.Clients.Client(connectionMapper.GetConnectionId(agentId.ToString())).GetDeviceDiscoveryScanAsync(network, settings);
    }

    public async Task SendOffer(string room, string offer)
    {
        // Every connection in the room's group on AgentWebRtcHub gets the offer under the client
        // method name "Offer"; sent through the hub context, no caller is excluded.
        await this.agentWebRtcHub.Clients.Group(room).SendAsync("Offer", offer);
    }

    public async Task SendAnswer(string room, string answer)
    {
        // Same group delivery as SendOffer, under the method name "Answer".
        await this.agentWebRtcHub.Clients.Group(room).SendAsync("Answer", answer);
    }

    public async Task SendIce(string room, string candidate)
    {
        // Each ICE candidate goes to the room's group separately, under the method name "Ice".
        await this.agentWebRtcHub.Clients.Group(room).SendAsync("Ice", candidate);
    }
}
