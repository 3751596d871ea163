using Pelbefen.Web.DTO.AgentsInventory.DesktopAgents;
using Pelbefen.Web.DTO.DeviceDiscoveries;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;
using Pelbefen.Web.DTO.Settings.DomainController;

namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

/// <summary>
/// Hub-side counterpart of IAgentClient. Most members mirror a client method with a leading agentId
/// that picks the connected agent to call. ConfigurationChanged takes no agentId, unlike
/// TaskQueueChanged, so it cannot target a single agent. Both return void, so callers cannot await
/// delivery of either signal.
/// </summary>
public interface IAgentHubService
{
    /// <summary>
    /// Requests the VNC password for a remote session asynchronously.
    /// </summary>
    /// <param name="agentId">The unique identifier of the agent.</param>
    /// <param name="sessionId">The unique identifier of the remote session for which the VNC password is requested.</param>
    /// <param name="requestAuthor">The name or identifier of the user or process initiating the password request.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains an <see
    /// cref="AgentResponse{T}"/> with the VNC password as a string if the request is successful; otherwise, the response
    /// will indicate failure.</returns>
    Task<AgentResponse<string>> RequestVncPassword(Guid agentId, string sessionId, string requestAuthor);

    /// <summary>
    /// Initiates a reverse VNC connection to the specified agent.
    /// </summary>
    /// <remarks>This method initiates a VNC session where the agent acts as the server and this client as the
    /// viewer. Ensure that the agent is accessible from the network and that the provided credentials are
    /// correct.</remarks>
    /// <param name="agentId">The unique identifier of the agent to connect to. Must be a valid, non-empty GUID.</param>
    /// <param name="sessionId">The unique identifier for the VNC session. Must be a non-empty string.</param>
    /// <param name="address">The network address (IP or hostname) of the VNC server running on the agent. Must be a valid, non-empty address.</param>
    /// <param name="password">The password required to authenticate the VNC session. Must be a non-empty string with length between 6 to 8 characters.</param>
    /// <returns>An AgentResponse containing the result of the connection attempt, including success status and any relevant
    /// messages.</returns>
    Task<AgentResponse> StartReverseVncConnection(Guid agentId, string sessionId, string address, string password);

    /// <summary>
    /// Used to signal that the Agent configuration has been changed and needs to be reloaded.
    /// </summary>
    void ConfigurationChanged();

    /// <summary>
    /// Used to signal that necessary changes have been made and the agent should check and execute the tasks. This does not necessarily mean, that a certain task is associated with this agent.
    /// </summary>
    void TaskQueueChanged(Guid agentId);

    /// <summary>
    /// Addresses the agent by agentId and hands it the room and ICE servers. SendOffer, SendAnswer
    /// and SendIce below address only a room, not an agent. So the room passed here is what links
    /// later signaling to this session.
    /// </summary>
    Task<AgentResponse> StartWebRtcRemoteDesktopSession(Guid agentId, string sessionId, string room, List<WebRtcIceServerDto> iceServers);

    /// <summary>
    /// Asynchronously determines whether the agent with the specified identifier is reachable.
    /// </summary>
    /// <remarks>This method is useful for health checks or monitoring agent connectivity before performing
    /// operations that require the agent to be online.</remarks>
    /// <param name="agentId">The unique identifier of the agent to check for connectivity. Cannot be empty.</param>
    /// <returns>A task that represents the asynchronous operation. The task result is <see langword="true"/> if the agent with
    /// the specified identifier responds; otherwise, <see langword="false"/>.</returns>
    Task<bool> Ping(Guid agentId);

    /// <summary>
    /// Asynchronously retrieves information about the remote desktop connection of the specified agent.
    /// </summary>
    /// <param name="agentId">The unique identifier of the agent whose remote desktop information is requested.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the remote desktop
    /// information of the agent.</returns>
    Task<RemoteDesktopInfoDto> GetRemoteDesktopInfo(Guid agentId);

    /// <summary>
    /// Reads the contents of a file or directory at the specified path on the remote agent.
    /// </summary>
    /// <remarks>This method performs file operations over the network and may incur latency depending on
    /// agent connectivity and file size. Exceptions are captured and returned in the response rather than thrown
    /// directly.</remarks>
    /// <returns>An AgentResponse containing a list of FileManagerEntry objects representing the files or directories found at
    /// the specified path. If the operation fails, the response will indicate failure and may include error details.</returns>
    Task<AgentResponse<List<RemoteFileManagerEntryDto>>> ReadFiles(Guid agentId, RemoteFileManagerReadRequestDto request);

    /// <summary>
    /// Creates a new directory at the specified path if it does not already exist.
    /// </summary>
    /// <remarks>If a directory with the specified name already exists at the given path, the method returns
    /// success without making changes.</remarks>
    /// <returns>An AgentResponse containing the FileManagerEntry for the created or existing directory if the operation succeeds;
    /// otherwise, indicates failure.</returns>
    Task<AgentResponse<RemoteFileManagerEntryDto>> CreateDirectory(Guid agentId, RemoteFileManagerCreateDirectoryRequestDto request);

    /// <summary>
    /// Renames a file or directory at the specified path.
    /// </summary>
    /// <remarks>The method supports both file and directory renaming. An exception is thrown if the source
    /// path does not exist or if the operation fails due to insufficient permissions or file system
    /// errors.</remarks>
    /// <returns>An AgentResponse containing the updated FileManagerEntry if the operation succeeds; otherwise, a failed
    /// AgentResponse.</returns>
    Task<AgentResponse<RemoteFileManagerEntryDto>> RenameFileSystemEntry(Guid agentId, RemoteFileManagerRenameRequestDto request);

    /// <summary>
    /// Deletes a file or directory from the file system at the specified path.
    /// </summary>
    /// <remarks>If the specified path refers to a directory, all its contents will be deleted as well. This
    /// operation is irreversible.</remarks>
    /// <returns>An <see cref="AgentResponse"/> that indicates the result of the delete operation. If the deletion succeeds,
    /// the response contains success status and a message confirming the operation. If an error occurs, the response
    /// contains failure status and an error message.</returns>
    Task<AgentResponse> DeleteFileSystemEntry(Guid agentId, RemoteFileManagerDeleteRequestDto request);

    /// <summary>
    /// Uploads a file to the specified location in the file manager. If the file already exists at the target path, it
    /// is replaced.
    /// </summary>
    /// <remarks>If a file with the same name already exists at the specified path, it will be overwritten
    /// without warning.</remarks>
    /// <returns>An <see cref="AgentResponse"/> containing a <see cref="RemoteFileManagerEntryDto"/> that represents the uploaded file, or
    /// an error response if the upload fails.</returns>
    Task<AgentResponse<RemoteFileManagerEntryDto>> UploadFile(Guid agentId, RemoteFileManagerUploadRequestDto request);

    /// <summary>
    /// Asynchronously downloads a file from the specified remote location. DownloadFile is used for
    /// file transfers and the response contains the content range for subsequent streaming.
    /// </summary>
    /// <remarks>The method does not validate the file size or type; very large files may result in high memory usage or
    /// exceptions.</remarks>
    /// <returns>A task that represents the asynchronous operation. The task result contains an AgentResponse object with the
    /// file information and the byte range that contains the requested content.</returns>
    Task<AgentResponse<RemoteFileManagerFileInfoDto>> DownloadFile(Guid agentId, RemoteFileManagerDownloadRequestDto request);

    /// <summary>
    /// Starts the download of a file and returns metadata only.
    /// </summary>
    /// <remarks>Use this method to initiate a file download and to retrieve the file's download metadata.
    /// The response indicates the content range of content that should be downloaded and does not
    /// include the actual bytes. The resulting DownloadFileInfo can be used with other methods to retrieve the actual
    /// content.</remarks>
    /// <returns>An AgentResponse containing the file download metadata if successful, or an error message if the file could not
    /// be downloaded.</returns>
    Task<AgentResponse> StartDownloadFile(Guid agentId, RemoteFileManagerDownloadRequestDto request);

    /// <summary>
    /// Executes a command line operation using the specified request and returns the result.
    /// </summary>
    /// <remarks>This method may perform operations that impact the local system, depending on the nature of
    /// the command line request. Ensure that the request is validated and safe to execute in the current
    /// environment.</remarks>
    /// <param name="request">The command line execution request containing the parameters to run. Cannot be null.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains an AgentResponse with the outcome
    /// of the command line execution.</returns>
    Task<AgentResponse<RemoteCommandLineExecuteResultDto>> ExecuteCommandLine(Guid agentId, RemoteCommandLineExecuteRequestDto request);

    /// <summary>
    /// Same request as IAgentClient.InstallMsi, with agentId selecting which connected agent runs
    /// the installation.
    /// </summary>
    Task<AgentResponse<RemoteMsiInstallationResultDto>> InstallMsi(Guid agentId, RemoteMsiInstallationRequestDto request);

    /// <summary>
    /// Same as IAgentClient.SendChatMessage, routed to the agent given by agentId. Only the untyped
    /// response comes back.
    /// </summary>
    Task<AgentResponse> SendChatMessage(Guid agentId, RemoteChatMessageRequestDto request);

    /// <summary>
    /// Signals the Agent to generate a Remote Assistance invitation. The invitation must contain the sessionId. Additionally, also the expectedPassword and requestAuthor might be provided, which can be used to validate the invitation after it has been created, if necessary.
    /// </summary>
    Task<AgentResponse<MsraInvitationDto>> GetMsraInvitation(Guid agentId, string sessionId, string password, string requestAuthor);

    /// <summary>
    /// Signals the Agent to start a MSRA-Session with the sessionId to target the specified targetIp and targetAccount on the Agents side.
    /// </summary>
    Task<AgentResponse> OfferMsraHelp(Guid agentId, string sessionId, string targetIp, string targetAccount);

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all users located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainUserDto>>> GetNodeUsers(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all users groups located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainUserGroupDto>>> GetNodeUserGroups(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all organization unit located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainOrganizationalUnitDto>>> GetNodeOrganizationUnits(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all workstations located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainWorkstationDto>>> GetNodeWorkstations(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all contacts located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainConfigurationItemDto>>> GetNodeConfigurationItems(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all contained childs located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<DirectoryNodeDto>> GetNodeChilds(Guid agentId, DomainControllerWithPasswordDto domain, string baseDistinguishedName);

    /// <summary>
    /// Signals the Agent to snapshot the given properties of the node with the given distinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<DirectoryNodeDto>> GetNode(Guid agentId, DomainControllerWithPasswordDto domain, string dn);

    /// <summary>
    /// Signals the Agent to show all the configured attributes of a user. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DirectoryAttributeDto>>> GetUserAttributes(Guid agentId, DomainControllerWithPasswordDto domain);

    /// <summary>
    /// Signals the Agent to show all the configured attributes of a contact. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DirectoryAttributeDto>>> GetContactAttributes(Guid agentId, DomainControllerWithPasswordDto domain);

    /// <summary>
    /// Signals the Agent to show all the configured attributes of a workstation. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DirectoryAttributeDto>>> GetWorkstationAttributes(Guid agentId, DomainControllerWithPasswordDto domain);

    /// <summary>
    /// Signals the Agent to add or update the given attribute and it's value in the object specified by the distinguishedName. Agents uses provided credentials.
    /// </summary>
    Task<AgentResponse> AddAttributeValue(Guid agentId, DomainControllerWithPasswordDto domain, string dn, string attributeName, string attributeValue);

    /// <summary>
    /// The nullable result means no qualifying agent may be found, and callers must handle null
    /// before using the value as an agentId. A non-null id can be passed directly to the directory
    /// methods in this interface that take an agentId and the same domain.
    /// </summary>
    Task<Guid?> GetFirstAgentConnectedToDomain(Guid dralaDexId,DomainControllerWithPasswordDto domain);

    /// <summary>
    /// Unlike the client-side method, this one takes both the dralaDexId and the agentId of
    /// the agent that should attempt the connection. It returns only a bool, so a false result
    /// carries no error detail.
    /// </summary>
    Task<bool> TestLdapConnection(Guid dralaDexId, Guid agentId, DomainControllerWithPasswordDto domainController);

    /// <summary>
    /// Synchronous and list-based, unlike Ping(agentId), which checks one agent asynchronously. Use
    /// it to narrow many candidate ids at once.
    /// </summary>
    List<Guid> GetConnectedAgentIds(List<Guid> agentIds);

    /// <summary>
    /// Nullable here, while IAgentClient.GetAuthenticatedUserName returns a non-nullable string and
    /// documents an empty string for an invalid token. Callers should treat both null and empty as
    /// "no user".
    /// </summary>
    Task<string?> GetAuthenticatedUsername(Guid agentId, string token);
    /// <summary>
    /// Hub form of IAgentClient.GetDeviceDiscoveryScanAsync, with agentId choosing which agent
    /// performs the scan of the IPv4 network.
    /// </summary>
    Task<AgentResponse<List<DeviceBasicDataDto>>> DeviceDiscoveryScanAsync(Guid agentId, IPv4NetworkDto network, SNMPSettingsDto settings);
    /// <summary>
    /// Addressed by room, not agentId. The room must be the one given to
    /// StartWebRtcRemoteDesktopSession, so that the offer reaches that session.
    /// </summary>
    Task SendOffer(string room, string offer);
    /// <summary>
    /// Routed by room like SendOffer. It returns no value, so the caller gets no confirmation of
    /// delivery.
    /// </summary>
    Task SendAnswer(string room, string answer);
    /// <summary>
    /// Routed by room and carries one candidate per call. It may be called several times for one
    /// session.
    /// </summary>
    Task SendIce(string room, string candidate);
}
