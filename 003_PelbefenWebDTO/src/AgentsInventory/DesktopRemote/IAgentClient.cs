using Pelbefen.Web.DTO.AgentsInventory.DesktopAgents;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;
using Pelbefen.Web.DTO.Settings.DomainController;
using Pelbefen.Web.DTO.DeviceDiscoveries;

namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

/// <summary>
/// Represents a client interface for interacting with a connected agent.
/// </summary>
/// <remarks>This interface provides methods for remote desktop access, file management, command execution,
/// directory queries and signaling. It is designed for use in scenarios where the agent is reached through
/// agent-based communication.</remarks>
public interface IAgentClient
{
    /// <summary>
    /// Retrieves the username of the authenticated user associated with the specified token.
    /// </summary>
    /// <remarks>This method validates the provided token and returns the corresponding username if the token
    /// is valid and the user is authenticated. Ensure the token is not expired before calling this method.</remarks>
    /// <param name="token">The authentication token used to identify the user. This must be a valid, non-expired token issued by the
    /// authentication service.</param>
    /// <returns>A string containing the authenticated user's name if the token is valid; otherwise, an empty string.</returns>
    Task<string> GetAuthenticatedUserName(string token);

    /// <summary>
    /// Requests the VNC password for a remote session asynchronously.
    /// </summary>
    /// <param name="sessionId">The unique identifier of the remote session for which the VNC password is requested.</param>
    /// <param name="requestAuthor">The name or identifier of the user or process initiating the password request.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains an <see
    /// cref="AgentResponse{T}"/> with the VNC password as a string if the request is successful; otherwise, the response
    /// will indicate failure.</returns>
    Task<AgentResponse<string>> RequestVncPassword(string sessionId, string requestAuthor);

    /// <summary>
    /// Initiates a VNC connection to a specified client using the provided session and credentials.
    /// </summary>
    /// <remarks>Use this method to start a VNC (Virtual Network Computing) session programmatically. Ensure
    /// that the provided address and session ID are valid and that the password meets the requirements of the VNC
    /// server.</remarks>
    /// <param name="sessionId">The unique identifier for the VNC session. This value must not be null, empty, or consist solely of white-space
    /// characters.</param>
    /// <param name="vncClientAddress">The network address of the VNC client to connect to. This must be a valid IP address or hostname.</param>
    /// <param name="password">The password required to authenticate the VNC connection. This must not be null, empty, or consist solely of
    /// white-space characters.</param>
    /// <returns>An <see cref="AgentResponse"/> object containing the result of the connection attempt, including success status
    /// and any relevant messages.</returns>
    Task<AgentResponse> StartVncConnection(string sessionId, string vncClientAddress, string password);

    /// <summary>
    /// Asynchronously retrieves information about the remote desktop connection, such as whether remote control is
    /// currently active and whether a remote user is connected.
    /// </summary>
    /// <remarks>Use this method to determine the current state of the remote desktop session. The returned
    /// information can be used to adjust application behavior or display status to the user. Both properties in the
    /// result reflect the connection state at the time of the call; values may change if the session state
    /// changes.</remarks>
    /// <returns>A task that represents the asynchronous operation. The task result contains a RemoteDesktopInfo object with
    /// details about the remote desktop connection, including whether remote control is active and whether a remote
    /// user is connected.</returns>
    Task<RemoteDesktopInfoDto> GetRemoteDesktopInfo();

    /// <summary>
    /// Reads the contents of a file or directory at the specified path on the remote agent.
    /// </summary>
    /// <remarks>This method performs file operations over the network and may incur latency depending on
    /// agent connectivity and file size. Exceptions are captured and returned in the response rather than thrown
    /// directly.</remarks>
    /// <returns>An AgentResponse containing a list of FileManagerEntry objects representing the files or directories found at
    /// the specified path. If the operation fails, the response will indicate failure and may include error details.</returns>
    Task<AgentResponse<List<RemoteFileManagerEntryDto>>> ReadFiles(RemoteFileManagerReadRequestDto request);

    /// <summary>
    /// Creates a new directory at the specified path if it does not already exist.
    /// </summary>
    /// <remarks>If a directory with the specified name already exists at the given path, the method returns
    /// success without making changes.</remarks>
    /// <returns>An AgentResponse containing the FileManagerEntry for the created or existing directory if the operation succeeds;
    /// otherwise, indicates failure.</returns>
    Task<AgentResponse<RemoteFileManagerEntryDto>> CreateDirectory(RemoteFileManagerCreateDirectoryRequestDto request);

    /// <summary>
    /// Renames a file or directory at the specified path.
    /// </summary>
    /// <remarks>The method supports both file and directory renaming. An exception is thrown if the source
    /// path does not exist or if the operation fails due to insufficient permissions or file system
    /// errors.</remarks>
    /// <returns>An AgentResponse containing the updated FileManagerEntry if the operation succeeds; otherwise, a failed
    /// AgentResponse.</returns>
    Task<AgentResponse<RemoteFileManagerEntryDto>> RenameFileSystemEntry(RemoteFileManagerRenameRequestDto request);

    /// <summary>
    /// Deletes a file or directory from the file system at the specified path.
    /// </summary>
    /// <remarks>If the specified path refers to a directory, all its contents will be deleted as well. This
    /// operation is irreversible.</remarks>
    /// <returns>An <see cref="AgentResponse"/> that indicates the result of the delete operation. If the deletion succeeds,
    /// the response contains success status and a message confirming the operation. If an error occurs, the response
    /// contains failure status and an error message.</returns>
    Task<AgentResponse> DeleteFileSystemEntry(RemoteFileManagerDeleteRequestDto request);

    /// <summary>
    /// Uploads a file to the specified location in the file manager. If the file already exists at the target path, it
    /// is replaced.
    /// </summary>
    /// <remarks>If a file with the same name already exists at the specified path, it will be overwritten
    /// without warning.</remarks>
    /// <returns>An <see cref="AgentResponse"/> containing a <see cref="RemoteFileManagerEntryDto"/> that represents the uploaded file, or
    /// an error response if the upload fails.</returns>
    Task<AgentResponse<RemoteFileManagerEntryDto>> UploadFile(RemoteFileManagerUploadRequestDto request);

    /// <summary>
    /// Asynchronously downloads a file from the specified remote location. <see cref="StartDownloadFile"/> is used for
    /// file transfers and the response contains the file information.
    /// </summary>
    /// <remarks>The method does not validate the file size or type; very large files may result in high memory usage or
    /// exceptions.</remarks>
    /// <returns>A task that represents the asynchronous operation. The task result contains an AgentResponse object with the
    /// downloaded file information, if any.</returns>
    Task<AgentResponse<RemoteFileManagerFileInfoDto>> DownloadFile(RemoteFileManagerDownloadRequestDto request);

    /// <summary>
    /// Starts the download of a file and returns metadata only.
    /// </summary>
    /// <remarks><see cref="DownloadFile"/> is used to start the download of a file from the server. Use the
    /// returned <see cref="RemoteFileManagerFileInfoDto"/> to determine the content range and retrieve the actual bytes
    /// with the appropriate streaming/download call.</remarks>
    /// <returns>An AgentResponse containing the file download metadata if successful, or an error message if the file could not
    /// be downloaded.</returns>
    Task<AgentResponse> StartDownloadFile(RemoteFileManagerDownloadRequestDto request);

    /// <summary>
    /// Executes a command line operation using the specified request and returns the result.
    /// </summary>
    /// <remarks>This method may perform operations that impact the local system, depending on the nature of
    /// the command line request. Ensure that the request is validated and safe to execute in the current
    /// environment.</remarks>
    /// <param name="request">The command line execution request containing the parameters to run. Cannot be null.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains an AgentResponse with the outcome
    /// of the command line execution.</returns>
    Task<AgentResponse<RemoteCommandLineExecuteResultDto>> ExecuteCommandLine(RemoteCommandLineExecuteRequestDto request);

    /// <summary>
    /// Asks the agent to run an MSI installation described by the request. The outcome comes back
    /// wrapped in an AgentResponse, like the other request methods. Callers should check the
    /// response before reading the RemoteMsiInstallationResultDto inside it.
    /// </summary>
    Task<AgentResponse<RemoteMsiInstallationResultDto>> InstallMsi(RemoteMsiInstallationRequestDto request);

    /// <summary>
    /// Returns the untyped AgentResponse, so there is no payload. The caller learns only the
    /// outcome and messages that the response itself reports about delivering the chat message.
    /// </summary>
    Task<AgentResponse> SendChatMessage(RemoteChatMessageRequestDto request);

    /// <summary>
    /// Asynchronously determines whether the corresponding agent is currently reachable or alive. It is used to for signaling, that there are updates available.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation. The task result is true if the agent responds to the ping
    /// and is available; otherwise, false.</returns>
    Task<bool> Ping();

    /// <summary>
    /// Used to signal the agent that the Agent configuration has been updated and it should pull the configuration again.
    /// </summary>
    Task ConfigurationChanged();


    /// <summary>
    /// Used to signal that necessary changes have been made and the agent should check and execute the tasks. This does not necessarily mean, that a certain task is associated with this agent.
    /// </summary>
    Task TaskQueueChanged();
    /// <summary>
    /// Signals the Agent to generate a Remote Assistance invitation. The invitation must contain the sessionId. Additionally, also the expectedPassword and requestAuthor might be provided, which can be used to validate the invitation after it has been created, if necessary.
    /// </summary>
    Task<AgentResponse<MsraInvitationDto>> GetMsraInvitation(string sessionId, string password, string requestAuthor);

    /// <summary>
    /// Signals the Agent to start a MSRA-Session with the sessionId to target the specified targetIp and targetAccount on the Agents side.
    /// </summary>
    Task<AgentResponse> OfferMsraHelp(string sessionId, string targetIp, string targetAccount);

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all users located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainUserDto>>> GetNodeUsers(DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all users groups located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainUserGroupDto>>> GetNodeUserGroups(DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all organization units located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainOrganizationalUnitDto>>> GetNodeOrganizationUnits(DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all workstations located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainWorkstationDto>>> GetNodeWorkstations(DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all contacts located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DomainConfigurationItemDto>>> GetNodeConfigurationItems(DomainControllerWithPasswordDto domain, string baseDistinguishedName, string ldapFilter = "");

    /// <summary>
    /// Signals the Agent to snapshot the given properties of all contained childs located in the organization unit with the given baseDistinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<DirectoryNodeDto>> GetNodeChilds(DomainControllerWithPasswordDto domain, string baseDistinguishedName);

    /// <summary>
    /// Signals the Agent to snapshot the given properties of the node with the given distinguishedName. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<DirectoryNodeDto>> GetNode(DomainControllerWithPasswordDto domain, string dn);

    /// <summary>
    /// Signals the Agent to show all the configured attributes of a user. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DirectoryAttributeDto>>> GetUserAttributes(DomainControllerWithPasswordDto domain);

    /// <summary>
    /// Signals the Agent to show all the configured attributes of a contact. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DirectoryAttributeDto>>> GetContactAttributes(DomainControllerWithPasswordDto domain);

    /// <summary>
    /// Signals the Agent to show all the configured attributes of a workstation. Agent uses provided credentials.
    /// </summary>
    Task<AgentResponse<List<DirectoryAttributeDto>>> GetWorkstationAttributes(DomainControllerWithPasswordDto domain);

    /// <summary>
    /// Signals the Agent to add or update the given attribute and it's value in the object specified by the distinguishedName. Agents uses provided credentials.
    /// </summary>
    Task<AgentResponse> AddAttributeValue(DomainControllerWithPasswordDto domain, string dn, string attributeName, string attributeValue);

    /// <summary>
    /// Returns a plain bool rather than an AgentResponse, so a false result carries no error
    /// detail. It takes only the domain, because this client is already bound to a single agent.
    /// The hub counterpart also takes the dralaDexId and the agentId.
    /// </summary>
    Task<bool> TastLdapConnection(DomainControllerWithPasswordDto domain);
    /// <summary>
    /// Runs the network discovery on the agent side over the given IPv4 network, using the SNMP
    /// settings supplied. Results come back as basic device data inside an AgentResponse, so a
    /// failed scan is reported through the response rather than as a missing list.
    /// </summary>
    Task<AgentResponse<List<DeviceBasicDataDto>>> GetDeviceDiscoveryScanAsync(IPv4NetworkDto network, SNMPSettingsDto settings);
    /// <summary>
    /// This is the only client method that takes a room, together with the ICE servers for the
    /// session. The Offer, Answer and Ice calls below carry no room and no session id. So this call
    /// is what ties those signals to a session on the agent.
    /// </summary>
    Task<AgentResponse> StartWebRtcRemoteDesktopSession(string sessionId, string room, List<WebRtcIceServerDto> iceServers);
    /// <summary>
    /// Carries a WebRTC offer as a raw string and matches WebRtcSignalType.Offer. The Task has no
    /// result, so the caller gets no value confirming that the agent accepted or applied the offer.
    /// </summary>
    Task Offer(string offer);
    /// <summary>
    /// Carries the WebRTC answer as a raw string and matches WebRtcSignalType.Answer. Like Offer,
    /// it returns no value, so the caller cannot tell from it whether the answer was used.
    /// </summary>
    Task Answer(string answer);
    /// <summary>
    /// Carries one ICE candidate per call as a raw string and matches
    /// WebRtcSignalType.IceCandidate. A session can exchange several candidates, so this may be
    /// called repeatedly after Offer and Answer.
    /// </summary>
    Task Ice(string candidate);
}
