/*
 * Serves the Windows agent and the users who manage it over HTTP: installer download, registration
 * and server proof, heartbeat and scan uploads, and remote desktop brokering. Most actions pass
 * the bound request object to MediatR and turn the reply into a response through the base
 * controller's GetResult or CreateResult. The remote desktop actions call the agent hub service
 * directly, sometimes adding the caller's person name. The installer download reads settings and
 * the registration public key from the per-request DAOContext, writes them into a temporary copy
 * of the stored MSI, and returns its bytes. GetServerProof instead builds its own context from the
 * factory for the tenant named in the request and disposes it when done.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.DesktopAgents;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileRepository;
using Pelbefen.Web.DTO.Core.FileResource.Queries;
using Pelbefen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WixToolset.Dtf.WindowsInstaller;

namespace Pelbefen.Web.API.Controllers.AgentsInventory;
using Path = System.IO.Path; // the global alias names Pelbefen.Shared.Path

/// <summary>
/// The [controller] token makes the base route api/AgentsInventory/WindowsAgents. The class-level
/// Authorize applies to every action except those marked AllowAnonymous, which enforce their own
/// checks or leave them to their handlers.
/// </summary>
[Route("api/AgentsInventory/[controller]")]
[Authorize]
[ApiController]
public class WindowsAgentsController : BaseController
{
    /// <summary>
    /// Used by the remote desktop actions; each of its results carries a CommandStatus and Data,
    /// which the actions rewrap into a CommandResult.
    /// </summary>
    private readonly IAgentHubService agentHubService;
    private readonly ILogger<WindowsAgentsController> logger;
    private readonly ICallingUserService userService;
    /// <summary>
    /// Used only by GetServerProof, which needs a context for the tenant id in the body rather than
    /// the injected per-request context.
    /// </summary>
    private readonly DAOContextFactory contextFactory;
    /// <summary>
    /// Read only by GetTlsSpkiFingerprints, for the fingerprint list and the Kestrel HTTPS
    /// certificate path and password.
    /// </summary>
    private readonly IConfiguration configuration;
    /// <summary>
    /// Its ContentRootPath resolves a relative certificate path in GetTlsSpkiFingerprints.
    /// </summary>
    private readonly IWebHostEnvironment environment;

    public WindowsAgentsController(DAOContext context, IMediator mediator, IAgentHubService agentHubService, ILogger<WindowsAgentsController> logger,
        ICallingUserService userService, DAOContextFactory contextFactory, IConfiguration configuration, IWebHostEnvironment environment) : base(context, mediator)
    {
        this.agentHubService = agentHubService;
        this.logger = logger;
        this.userService = userService;
        this.contextFactory = contextFactory;
        this.configuration = configuration;
        this.environment = environment;
    }

    [HttpGet("DownloadInstallerWindows")]
    public async Task<IActionResult> DownloadInstallerWindows()
    {
        // Temporary installer copies are created here. The directory is not created by this
        // method, so it must already exist.
        var tempDir = Path.Combine(Program.ProjectDataDirectory, "temp");

        // All three values are read before any of them is checked. The installer resource is a
        // GUID kept as a configuration string.
        var installerResource = await this._context.Configuration.GetValueByKey("AgentVersionFileResourceId");
        var baseUrl = await this._context.Configuration.GetValueByKey(ConfigurationKey.WebApiBaseURL);
        var agentRegistrationPublicKey = await _context.LooseData.GetValueByKeyAsync(
            LooseDataOwner.AgentRegistrationCryptography,
            "AgentRegistration.Cryptography.PublicKey");
        // Checks run in the order base URL, public key, installer id. The first one that fails
        // returns BadRequest with its own message.
        if (string.IsNullOrWhiteSpace(baseUrl))
        {
            return GetResult(new CommandResult(ResultStatus.BadRequest, "ApiClientBaseAddress is required"));
        }

        if (string.IsNullOrWhiteSpace(agentRegistrationPublicKey))
        {
            return GetResult(new CommandResult(ResultStatus.BadRequest, "Agent registration public key is not available"));
        }

        // The fingerprint is derived from the stored public key and later written into the
        // PELBEFEN_API_SERVER_KEY_FINGERPRINT property of the installer.
        var serverKeyFingerprint = BravinexCryptoService.GetSigningPublicKeyFingerprint(agentRegistrationPublicKey);

        // TryParse fails on a missing or non-GUID value, so an unset AgentVersionFileResourceId
        // ends here with "Installer resource not available".
        if (!Guid.TryParse(installerResource, out var id))
        {
            return GetResult(new CommandResult(ResultStatus.BadRequest, "Installer resource not available"));
        }

        var q = new GetFileResourceQuery()
        {
            Id = id,
            ProjectDataDirectory = Program.ProjectDataDirectory
        };

        // Only a NotFound status is handled as a failure. Any other status goes on to the cast of
        // result.Data.
        var result = await _mediator.Send(q);

        if (result.CommandStatus == ResultStatus.NotFound)
        {
            return GetResult(new CommandResult(ResultStatus.BadRequest, "Installer not found"));
        }

        var file = result.Data as FileResource;


        // The two branches cover two storage modes. With a FileRepositoryId, the bytes sit on disk
        // under the repository's JSON-configured Path; otherwise they sit in file.Content.
        if (file.FileRepositoryId != null)
        {
            var config = JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(file.FileRepository.Configuration);
            if (config.Path.Contains("[ProgramDataDirectory]"))
            {
                // The placeholder is swapped for the real data directory. With
                // ProjectDataDirectory "C:\Data", "[ProgramDataDirectory]\Files" becomes
                // "C:\Data\Files".
                config.Path = config.Path.Replace("[ProgramDataDirectory]", Program.ProjectDataDirectory);
            }

            // The file is stored on disk under its resource Id plus the extension of its display
            // name. A resource named "Agent.msi" is looked up as its Id followed by ".msi".
            var physicalFileFullPath = Path.Combine(config.Path, file.Id + Path.GetExtension(file.Name));

            // If the repository entry exists but the file is not on disk, the method skips editing
            // and returns 204 No Content.
            if (System.IO.File.Exists(physicalFileFullPath))
            {
                // A random name gives each download its own copy, so the stored installer is never
                // opened for writing.
                var tempFile = Path.Combine(tempDir, Path.GetRandomFileName());
                System.IO.File.Copy(physicalFileFullPath, tempFile);
                try
                {
                    using (var database = new WixToolset.Dtf.WindowsInstaller.Database(tempFile, DatabaseOpenMode.Direct))
                    {
                        // Direct mode writes into a private temp copy of the stored installer, so
                        // each download stamps and commits the four properties to its own copy.
                        database.Execute($"UPDATE Property SET Value='{this._context.DralaDexId}' WHERE Property='PELBEFEN_API_DRALADEX_ID'");
                        // The base URL and fingerprint are bound to the ? placeholder through a
                        // Record instead of being spliced into the statement text.
                        database.Execute("UPDATE Property SET Value=? WHERE Property='PELBEFEN_API'", new Record(baseUrl));
                        // The password property is set to a single space.
                        database.Execute("UPDATE Property SET Value=' ' WHERE Property='PELBEFEN_API_PASSWORD'");
                        database.Execute("UPDATE Property SET Value=? WHERE Property='PELBEFEN_API_SERVER_KEY_FINGERPRINT'", new Record(serverKeyFingerprint));
                        // Commit persists the four updates before the using block closes the
                        // database. The bytes are read only after that, so they contain the
                        // stamped values.
                        database.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // On failure the temporary copy is deleted before the BadRequest is returned.
                    logger.LogError(ex, "Cannot edit msi database");
                    System.IO.File.Delete(tempFile);
                    return GetResult(new CommandResult(ResultStatus.BadRequest, "Cannot edit msi database"));
                }


                // The bytes are loaded into memory so the temporary file can be deleted before the
                // response is written.
                var data = System.IO.File.ReadAllBytes(tempFile);
                System.IO.File.Delete(tempFile);

                return this.File(data, file.ContentType, file.Name);
            }
            return this.NoContent();
        }
        else
        {
            // Content held in the database is first written to a file, because the installer
            // database API opens a path.
            var tempFile = Path.Combine(tempDir, Path.GetRandomFileName());
            await System.IO.File.WriteAllBytesAsync(tempFile, file.Content);

            try
            {
                using (var database = new Database(tempFile, DatabaseOpenMode.Direct))
                {
                    database.Execute($"UPDATE Property SET Value='{this._context.DralaDexId}' WHERE Property='PELBEFEN_API_DRALADEX_ID'");
                    database.Execute("UPDATE Property SET Value=? WHERE Property='PELBEFEN_API'", new Record(baseUrl));
                    database.Execute("UPDATE Property SET Value=' ' WHERE Property='PELBEFEN_API_PASSWORD'");
                    database.Execute("UPDATE Property SET Value=? WHERE Property='PELBEFEN_API_SERVER_KEY_FINGERPRINT'", new Record(serverKeyFingerprint));
                    database.Commit();
                }

                // The stamped bytes replace file.Content on the in-memory entity. No save is
                // issued in this method.
                file.Content = System.IO.File.ReadAllBytes(tempFile);
                return this.File(file.Content, file.ContentType, file.Name);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Cannot edit msi database");
                return GetResult(new CommandResult(ResultStatus.BadRequest, "Cannot edit msi database"));
            }
            finally
            {
                // Runs on both success and failure, after the bytes have been read, so no
                // temporary copy remains.
                System.IO.File.Delete(tempFile);
            }
        }
    }

    /// <summary>
    /// Returns the same fingerprint that DownloadInstallerWindows stamps into the installer, as the
    /// only element of Data. If no registration public key is stored, it returns BadRequest.
    /// </summary>
    [HttpGet("GetServerKeyFingerprint")]
    public async Task<IActionResult> GetServerKeyFingerprint()
    {
        var agentRegistrationPublicKey = await _context.LooseData.GetValueByKeyAsync(
            LooseDataOwner.AgentRegistrationCryptography,
            "AgentRegistration.Cryptography.PublicKey");
        if (string.IsNullOrWhiteSpace(agentRegistrationPublicKey))
        {
            return GetResult(new CommandResult(ResultStatus.BadRequest, "Agent registration public key is not available"));
        }

        return GetResult(new CommandResult(ResultStatus.OK)
        {
            Data = new List<string>()
            {
                BravinexCryptoService.GetSigningPublicKeyFingerprint(agentRegistrationPublicKey)
            }
        });
    }

    [HttpPost("RequestMsraInvitation")]
    public async Task<IActionResult> RequestMsraInvitation(RequestMsraInvitationCommand command)
    {
        // The person is looked up from the caller's user id and the first entry of Data is used.
        // Their FullName is passed to the agent hub.
        var person = (await _context.PersonDAORepository.GetAsync(User.GetId())).Data[0];
        var result = await agentHubService.GetMsraInvitation(command.AgentId, command.SessionId, command.Password, person.FullName);

        // The hub's single invitation DTO is wrapped in a one-element list so GetResult can return
        // it as Data.
        var commandResult = new CommandResult(result.CommandStatus)
        {
            Data = new List<MsraInvitationDto>() { result.Data }
        };

        return GetResult(commandResult);
    }

    /// <summary>
    /// Reports with a technician is willing to connect via MSRA to his machine
    /// </summary>
    [HttpPost("OfferMsraHelp")]
    public async Task<IActionResult> OfferMsraHelp(OfferMsraHelpCommand command)
    {
        // The agent id comes from the calling user, not from the body. A caller without an agent
        // gets NotFound.
        var agentId = await userService.GetAgentIdAsync(_context);

        if (agentId == null)
        {
            return GetResult(new CommandResult(ResultStatus.NotFound));
        }

        var result = await agentHubService.OfferMsraHelp((Guid)agentId, null, command.TargetIp, command.TargetAccount);

        // Only the hub's status is forwarded; no data is returned to the caller.
        var commandResult = new CommandResult(result.CommandStatus);

        return GetResult(commandResult);
    }

    [HttpPost("RequestVncPassword")]
    public async Task<IActionResult> RequestVncPassword(AgentDesktopRequestVncPasswordCommand command)
    {
        // As in RequestMsraInvitation, the caller's FullName goes to the hub with the agent and
        // session ids.
        var person = (await _context.PersonDAORepository.GetAsync(User.GetId())).Data[0];
        var result = await agentHubService.RequestVncPassword(command.AgentId, command.SessionId, person.FullName);

        // The password string from the hub is returned as the only element of Data.
        var commandResult = new CommandResult(result.CommandStatus)
        {
            Data = new List<string>() { result.Data }
        };

        return GetResult(commandResult);
    }

    [HttpPost("StartWebRtcRemoteDesktopSession")]
    public async Task<IActionResult> StartWebRtcRemoteDesktopSession(AgentDesktopStartWebRtcRemoteDesktopSessionCommand command)
    {
        // The agent and session ids and the ICE server list from the body are forwarded, and only
        // the resulting status is returned.
        var result = await agentHubService.StartWebRtcRemoteDesktopSession(command.AgentId, command.SessionId, command.SessionId, command.IceServers);
        var commandResult = new CommandResult(result.CommandStatus);
        return GetResult(commandResult);
    }

    [HttpPost("StartReverseVncConnection")]
    public async Task<IActionResult> StartReverseVncConnection(AgentDesktopStartVncConnectionCommand command)
    {
        // The client address and password from the body are forwarded; only the status comes back.
        var result = await agentHubService.StartReverseVncConnection(command.AgentId, command.SessionId, command.VncClientAddress, command.Password);
        var commandResult = new CommandResult(result.CommandStatus);
        return GetResult(commandResult);
    }

    /// <summary>
    /// Binds the query from the query string and returns the mediator's result unchanged.
    /// </summary>
    [HttpGet("RemoteDesktopInfo")]
    public async Task<IActionResult> GetRemoteDesktopInfo([FromQuery] GetAgentDesktopRemoteDesktopInfoQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// The handler performs the assignment; this action only relays its result.
    /// </summary>
    [HttpPost("AssignConfiguration")]
    public async Task<IActionResult> AssignConfiguration(WindowsAgentAssignConfigurationGroupCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// The handler performs the status change; this action only relays its result.
    /// </summary>
    [HttpPost("ChangeRegistrationStatus")]
    public async Task<IActionResult> ChangeRegistrationStatus(ChangeAgentRegistrationStatusCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// AllowAnonymous overrides the class-level Authorize. This overload shares its name with the
    /// RemoteDesktopInfo action and differs only in the query type it binds.
    /// </summary>
    [AllowAnonymous]
    [HttpGet("GetAuthenticatorServersOnline")]
    public async Task<IActionResult> GetRemoteDesktopInfo([FromQuery] GetAuthenticatorServersOnlineQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// Pure relay of the bound query to the mediator.
    /// </summary>
    [HttpGet("GetAllAvailableRDOptionsWithConnectionParameters")]
    public async Task<IActionResult> GetAllAvailableRDOptionsWithConnectionParameters([FromQuery] GetAllAvailableRDOptionsWithConnectionParametersQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// The handler returns a bool: true maps to 200 and false to 500. The log records how many ids
    /// of each kind were sent, counting a null list as 0, and the elapsed time.
    /// </summary>
    [HttpPut("Ping")]
    public async Task<IActionResult> Ping([FromBody] WindowsAgentPingCommand command)
    {
        var sw = Stopwatch.StartNew();

        var result = await _mediator.Send(command);

        sw.Stop();

        if (result)
        {
            logger.LogDebug($"[WindowsAgentsController][Ping] Successfully processed for PelbefenAgentIds: {command.PelbefenAgentIds?.Count ?? 0} | AgentIds: {command.AgentIds?.Count ?? 0} in {sw.ElapsedMilliseconds} ms");
            return StatusCode(200);
        }

        logger.LogDebug($"[WindowsAgentsController][Ping] Failed to process for PelbefenAgentIds: {command.PelbefenAgentIds?.Count ?? 0} | AgentIds: {command.AgentIds?.Count ?? 0} in {sw.ElapsedMilliseconds} ms");
        return StatusCode(500);
    }

    /// <summary>
    /// AllowAnonymous lets unauthenticated agents in; the checks below decide who may proceed
    /// before the handler runs.
    /// </summary>
    [HttpPut("RegisterAgent")]
    [AllowAnonymous]
    public async Task<IActionResult> RegisterAgent([FromBody] WindowsAgentRegisterCommand command)
    {
        try
        {
            // Legacy means a positive numeric Id and no DralaDexId. For example, Id 5 with
            // DralaDexId null skips every check in this method and is left entirely to the
            // handler.
            var isLegacyRegistration = command.AgentIdentificationData?.Id > 0 && command.DralaDexId == null;

            if (!isLegacyRegistration)
            {
                // The asymmetric path needs a DralaDexId plus a non-blank Challenge and
                // IndividualPassword. A non-legacy request that lacks any of these is accepted
                // only from an authenticated caller.
                var isAsymmetricRegistration = command.DralaDexId != null && !string.IsNullOrWhiteSpace(command.Challenge) && !string.IsNullOrWhiteSpace(command.IndividualPassword);

                if (!isAsymmetricRegistration && User.Identity?.IsAuthenticated != true)
                {
                    return Unauthorized();
                }

                // The credential upgrade is allowed only when the caller's token is the
                // windows.agent login and its AgentId and DralaDexId claims equal the ids in
                // the body. Any mismatch leaves the flag at its default.
                if (isAsymmetricRegistration
                    && User.Identity?.IsAuthenticated == true
                    && string.Equals(User.FindFirst("LoginName")?.Value, "windows.agent", StringComparison.OrdinalIgnoreCase)
                    && Guid.TryParse(User.FindFirst("AgentId")?.Value, out var authenticatedAgentId)
                    && Guid.TryParse(User.FindFirst("DralaDexId")?.Value, out var authenticatedDralaDexId)
                    && command.AgentIdentificationData?.PelbefenId == authenticatedAgentId
                    && command.DralaDexId == authenticatedDralaDexId)
                {
                    command.LegacyCredentialUpgradeAuthorized = true;
                }
            }

            // The handler may throw UnauthorizedAccessException, which the catch turns into 401.
            // Other exceptions are not caught here.
            var sw = Stopwatch.StartNew();
            var result = await _mediator.Send(command);
            sw.Stop();
            // The null-conditional access keeps logging from throwing when the handler returns
            // null.
            logger.LogDebug($"[WindowsAgentsController][RegisterAgent] Processed for AgentId: {result?.Id} in {sw.ElapsedMilliseconds}ms");
            return Ok(result);
        }
        catch (UnauthorizedAccessException exception)
        {
            logger.LogError(exception, "[WindowsAgentsController][RegisterAgent] Registration failed");
            return Unauthorized();
        }
    }

    /// <summary>
    /// Anonymous like registration. An UnauthorizedAccessException from the handler becomes 401,
    /// and any other result is returned as 200.
    /// </summary>
    [HttpPost("GetRegistrationStatus")]
    [AllowAnonymous]
    public async Task<IActionResult> GetRegistrationStatus([FromBody] GetAgentRegistrationStatusCommand command)
    {
        try
        {
            var result = await _mediator.Send(command);
            return Ok(result);
        }
        catch (UnauthorizedAccessException)
        {
            return Unauthorized();
        }
    }

    /// <summary>
    /// Signs a server proof for an agent's challenge, scoped to the tenant named in the request. It
    /// returns 400 when the DralaDexId is Guid.Empty or the challenge is blank, and does so before
    /// any context is created. The proof includes the TLS SPKI fingerprints and expires one minute
    /// after creation. A CryptographicException from GetTlsSpkiFingerprints is not caught, but the
    /// finally block still disposes the context.
    /// </summary>
    [HttpPost("GetServerProof")]
    [AllowAnonymous]
    public async Task<IActionResult> GetServerProof([FromBody] AgentCallbackServerProofRequestDto request)
    {
        if (request.DralaDexId == Guid.Empty || string.IsNullOrWhiteSpace(request.Challenge))
        {
            return BadRequest();
        }

        // The context is bound to the DralaDexId in the body, with EN_US as the language.
        var context = contextFactory.CreateContextForHorizon(request.DralaDexId, LanguageCode.EN_US);

        try
        {
            var result = await AgentRegistrationCredentialService.CreateServerProofAsync(
                context,
                request.DralaDexId,
                request.Challenge,
                GetTlsSpkiFingerprints(),
                DateTimeOffset.UtcNow.AddMinutes(1));
            return Ok(result);
        }
        finally
        {
            context?.Dispose();
        }
    }

    /// <summary>
    /// Builds the set of TLS SPKI fingerprints for server proofs. It drops blank configured entries
    /// and merges duplicates by ordinal comparison, so ["a", "a", ""] becomes {"a"}. If a Kestrel
    /// HTTPS certificate path is set, that certificate is loaded and its public key fingerprint is
    /// added; a relative path is resolved against ContentRootPath. EphemeralKeySet keeps the
    /// private key from being persisted to a key store. An empty result throws
    /// CryptographicException instead of returning nothing.
    /// </summary>
    private IReadOnlyCollection<string> GetTlsSpkiFingerprints()
    {
        var configuredFingerprints = configuration
            .GetSection("AgentServerIdentity:TlsSpkiFingerprints")
            .Get<string[]>()?
            .Where(fingerprint => !string.IsNullOrWhiteSpace(fingerprint))
            .ToHashSet(StringComparer.Ordinal)
            ?? new HashSet<string>(StringComparer.Ordinal);

        var certificatePath = configuration["Kestrel:Endpoints:Https:Certificate:Path"];
        if (!string.IsNullOrWhiteSpace(certificatePath))
        {
            if (!Path.IsPathRooted(certificatePath))
            {
                certificatePath = Path.Combine(environment.ContentRootPath, certificatePath);
            }

            var certificatePassword = configuration["Kestrel:Endpoints:Https:Certificate:Password"];
            using var certificate = System.Security.Cryptography.X509Certificates.X509CertificateLoader.LoadPkcs12FromFile(
                certificatePath,
                certificatePassword,
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.EphemeralKeySet);
            configuredFingerprints.Add(BravinexCryptoService.GetCertificatePublicKeyFingerprint(certificate));
        }

        if (configuredFingerprints.Count == 0)
        {
            throw new System.Security.Cryptography.CryptographicException("No TLS certificate SPKI fingerprints are configured for agent server proof.");
        }

        return configuredFingerprints;
    }

    /// <summary>
    /// Same bool-to-status pattern as Ping: true gives 200, false gives 500, and the elapsed time
    /// is logged with the AgentId.
    /// </summary>
    [HttpPut("UpdateSession")]
    public async Task<IActionResult> UpdateSession([FromBody] WindowsAgentUpdateSessionCommand command)
    {
        var sw = Stopwatch.StartNew();

        var result = await _mediator.Send(command);

        sw.Stop();

        if (result)
        {
            logger.LogDebug($"[WindowsAgentsController][UpdateSession] Successfully processed for AgentId: {command.AgentId} in {sw.ElapsedMilliseconds} ms");

            return StatusCode(200);
        }
        else
        {
            logger.LogDebug($"[WindowsAgentsController][UpdateSession] Failed to process for AgentId: {command.AgentId} in {sw.ElapsedMilliseconds} ms");

            return StatusCode(500);
        }
    }

    /// <summary>
    /// Same bool-to-status pattern: the handler's bool decides between 200 and 500.
    /// </summary>
    [HttpPut("UpdateTeamViewerId")]
    public async Task<IActionResult> UpdateTeamViewerId([FromBody] WindowsAgentTeamViewerIdUpdateCommand command)
    {
        var sw = Stopwatch.StartNew();

        var result = await _mediator.Send(command);

        sw.Stop();

        if (result)
        {
            logger.LogDebug($"[WindowsAgentsController][UpdateTeamViewerId] Successfully processed for AgentId: {command.AgentId} in {sw.ElapsedMilliseconds} ms");

            return StatusCode(200);
        }
        else
        {
            logger.LogDebug($"[WindowsAgentsController][UpdateTeamViewerId] Failed to process for AgentId: {command.AgentId} in {sw.ElapsedMilliseconds} ms");

            return StatusCode(500);
        }
    }

    /// <summary>
    /// Unlike Ping, the handler returns a result object, which GetResult maps to a response. The
    /// log line is written whatever the outcome.
    /// </summary>
    [HttpPut("SendWindowsHardwareScan")]
    public async virtual Task<IActionResult> SendWindowsHardwareScan([FromBody] CreateWindowsHardwareScanCommand command)
    {
        var sw = Stopwatch.StartNew();

        var result = await _mediator.Send(command);

        sw.Stop();

        logger.LogDebug($"[WindowsAgentsController][SendWindowsHardwareScan] Processed for AgentId: {command.AgentId} in {sw.ElapsedMilliseconds} ms");
        return GetResult(result);
    }

    /// <summary>
    /// Mirrors the hardware scan action. The agent id is read from the command's Agent_id property
    /// for logging.
    /// </summary>
    [HttpPut("SendWindowsSoftwareScan")]
    public async virtual Task<IActionResult> SendWindowsSoftwareScan([FromBody] CreateWindowsSoftwareScanCommandWithTenantId command)
    {
        var sw = Stopwatch.StartNew();

        var result = await _mediator.Send(command);

        sw.Stop();

        logger.LogDebug($"[WindowsAgentsController][SendWindowsSoftwareScan] Processed for AgentId: {command.Agent_id} in {sw.ElapsedMilliseconds} ms");
        return GetResult(result);
    }

    /// <summary>
    /// The handler's result goes through the base controller's CreateResult rather than the
    /// GetResult used by most actions here.
    /// </summary>
    [HttpPost("LiquidateAgent")]
    public async virtual Task<IActionResult> LiquidateAgent([FromBody] LiquidateAgentCommand command)
    {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    /// <summary>
    /// Relays the signal command to the mediator and maps its result through GetResult.
    /// </summary>
    [HttpPost("SendWebRtcSignal")]
    public async virtual Task<IActionResult> SendWebRtcSignal([FromBody] SendWebRtcSignalCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
}
