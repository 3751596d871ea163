/*
 * Gathers the request messages exchanged about agents. Create, update, delete, liquidation and
 * person assignment reuse the shared command bases and add little or nothing. Pings, Windows
 * registration, session and remote-access updates, mobile scans, backups, locations, device tasks,
 * kiosk removal, app events and WebRTC signals each get their own type. Types implementing
 * MediatR's IRequest<T> fix the response type a handler must return, for example bool for most
 * pings, Guid? for the Android ping and AgentRegistrationResultDto for registration. The tenant
 * variants extend two mobile scan commands by adding only TenantId.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.DesktopAgents;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Commands;

public class CreateAgentCommand : CreateCommand
{
}

public class UpdateAgentCommand : UpdateCommand
{
}

public class DeleteAgentCommand : DeleteCommand
{
}

public class LiquidateAgentCommand : UpdateCommand
{

}

public class AssignPersonToAgentCommand : UpdateCommand
{
    public Guid PersonId { get; set; }
}

/// <summary>
/// Ping from an agent identified by its Guid. The MediatR response is a bool.
/// </summary>
public class PelbefenAgentPingCommand : IRequest<bool>
{
    public Guid AgentId { get; set; }
}

/// <summary>
/// Carries both a list of Guid agent ids and a list of int agent ids. Neither list is initialised,
/// so one that is missing from the request stays null.
/// </summary>
public class WindowsAgentPingCommand : IRequest<bool>
{
    public List<Guid> PelbefenAgentIds { get; set; }
    public List<int> AgentIds { get; set; }
}

/// <summary>
/// Registration request from a Windows agent, answered with an AgentRegistrationResultDto. The flag
/// declared above DralaDexId is ignored by both Newtonsoft.Json and System.Text.Json. Its value
/// therefore comes only from code that sets it after the request is bound.
/// </summary>
public class WindowsAgentRegisterCommand : IRequest<AgentRegistrationResultDto>
{
    /// <summary>
    /// Internal policy switch for legacy credential swap.
    /// This must never be allowed to originate from HTTP request bodies.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool LegacyCredentialUpgradeAuthorized { get; set; }
    /// <summary>
    /// Nullable here, while the registration status query requires a DralaDexId value.
    /// </summary>
    public Guid? DralaDexId { get; set; }

    /// <summary>
    /// MaxLength(255) lets data-annotation validation reject values longer than 255 characters. The
    /// same limit applies to IndividualPassword below.
    /// </summary>
    [SanitizeIgnore]
    [MaxLength(255)]
    public string Challenge { get; set; }

    [SanitizeIgnore]
    [MaxLength(255)]
    public string IndividualPassword { get; set; }

    /// <summary>
    /// Identification and session details arrive as nested DTOs. SessionData uses the same
    /// WindowsSessionDto type as the session update command.
    /// </summary>
    public WindowsAgentIdentificationDto AgentIdentificationData { get; set; }

    public WindowsSessionDto SessionData { get; set; }

    /// <summary>
    /// Both timestamps are nullable, so an agent may omit either one.
    /// </summary>
    public DateTime? LastSystemBoot { get; set; }

    public DateTime? LastAgentActive { get; set; }
}

/// <summary>
/// Asks for registration state by DralaDexId and AgentId, answered with the same result type as
/// registration. Unlike in registration, Challenge and IndividualPassword are nullable here, but
/// they keep the 255-character limit.
/// </summary>
public class GetAgentRegistrationStatusCommand : IRequest<AgentRegistrationResultDto>
{
    public Guid DralaDexId { get; set; }
    public Guid AgentId { get; set; }

    [SanitizeIgnore]
    [MaxLength(255)]
    public string? Challenge { get; set; }

    [SanitizeIgnore]
    [MaxLength(255)]
    public string? IndividualPassword { get; set; }
}

/// <summary>
/// Plain model rather than a MediatR request, carrying only the API client password.
/// </summary>
public class WindowsAgentDownloadCommand
{
    /// <summary>
    /// This password is required for registering a Windows Agent. The password is used to authenticate the agent and ensure that only authorized agents can connect to the Pelbefen Agents Inventory. The password should be kept secure and only shared with trusted individuals and agents.
    /// </summary>
    public string ApiClientPassword { get; set; }
}

/// <summary>
/// PelbefenAgentId is optional, and the int AgentId is always present.
/// </summary>
public class WindowsAgentUpdateSessionCommand : IRequest<bool>
{
    public int AgentId { get; set; }
    public Guid? PelbefenAgentId { get; set; }
    /// <summary>
    /// The session payload reuses the WindowsSessionDto type that registration also carries.
    /// </summary>
    public WindowsSessionDto SessionData { get; set; }
}

/// <summary>
/// Identifies the agent only by its int id. TeamViewerId is nullable, and the response is a bool.
/// </summary>
public class WindowsAgentTeamViewerIdUpdateCommand : IRequest<bool>
{
    public int AgentId { get; set; }

    public string? TeamViewerId { get; set; }
}

/// <summary>
/// Carries one list of agent Guids and a single configuration group id, answered with an
/// ICommandResult. ConfigurationGroupId is nullable, so a request can carry no group.
/// </summary>
public class WindowsAgentAssignConfigurationGroupCommand : IRequest<ICommandResult>
{
    public List<Guid> AgentIds { get; set; }
    public Guid? ConfigurationGroupId { get; set; }
}


/// <summary>
/// Software scan for one agent, holding its installed applications as a list that is not
/// initialised and stays null if omitted.
/// </summary>
public class MobileAgentSoftwareScanCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public List<MobileDeviceAppInventoryDto> Applications { get; set; }
}

/// <summary>
/// Adds only TenantId, so the same scan data can travel together with an explicit tenant id.
/// </summary>
public class MobileAgentSoftwareScanCommandWithTenantId : MobileAgentSoftwareScanCommand
{
    public Guid TenantId { get; set; }
}


/// <summary>
/// All of the numeric hardware figures are nullable. RAM and InternalStorage use long, so they can
/// hold values beyond the int range.
/// </summary>
public class MobileAgentHardwareScanCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public int? CPUCores { get; set; }
    public string CPUArchitecture { get; set; }
    public long? RAM { get; set; }
    public long? InternalStorage { get; set; }
}

/// <summary>
/// BackupType is a plain int rather than an enum. The nested BackupFile pairs the stored file's id
/// with its name.
/// </summary>
public class CreateMobileDeviceBackupCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public int BackupType { get; set; }
    public DateTime BackupDate { get; set; }
    public BackupFile FileData { get; set; }

    public class BackupFile
    {
        public Guid FileId { get; set; }
        public string FileName { get; set; }
    }
}

/// <summary>
/// Its MediatR response type is object, so the command itself does not fix a result shape. The
/// subclass below adds TenantId to the same file list.
/// </summary>
public class MobileDeviceFileScanCommand : IRequest<object>
{
    public Guid AgentId { get; set; }
    public DateTime ScanDate { get; set; }
    public List<MobileDeviceFileInventoryDto> Files { get; set; }
}

public class MobileDeviceFileScanCommandWithTenantId : MobileDeviceFileScanCommand
{
    public Guid TenantId { get; set; }
}


/// <summary>
/// Latitude and Longitude are non-nullable doubles, so an unset value arrives as 0.
/// </summary>
public class MobileAgentLocationCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public string City { get; set; }
}

/// <summary>
/// Android ping identified by agent Guid and answered with a nullable Guid.
/// </summary>
public class AndroidAgentPingCommand : IRequest<Guid?>
{
    public Guid AgentId { get; set; }
}

/// <summary>
/// TaskType is a plain int and Parameters a single string. Both are stored with the agent id and a
/// creation date.
/// </summary>
public class CreateMobileDeviceTaskCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public int TaskType { get; set; }
    public string Parameters { get; set; }
    public DateTime CreatedDate { get; set; }
}

/// <summary>
/// Reports a device task's int Status and string Result. The task is identified by the inherited
/// update fields.
/// </summary>
public class UpdateMobileDeviceTaskCommand : UpdateCommand
{
    public int Status { get; set; }
    public string Result { get; set; }
}

public class DeleteMobileDeviceTaskCommand : DeleteCommand
{
}

/// <summary>
/// Names both the agent and the kiosk profile, alongside the inherited delete fields.
/// </summary>
public class RemoveKioskCommand : DeleteCommand
{
    public Guid AgentId { get; set; }
    public Guid ProfileId { get; set; }
}

/// <summary>
/// App install report. IconId is optional, PackageName and Name describe the app, and IsSystem
/// marks system apps.
/// </summary>
public class SendAppInstalledCommand : UpdateCommand
{
    public Guid AgentId { get; set; }
    public Guid? IconId { get; set; }
    public string Name { get; set; }
    public string PackageName { get; set; }
    public bool IsSystem { get; set; }
}

/// <summary>
/// The uninstall report needs only the agent id and the package name.
/// </summary>
public class SendAppUninstalledCommand : UpdateCommand
{
    public Guid AgentId { get; set; }
    public string PackageName { get; set; }
}

/// <summary>
/// Relays one WebRTC signal string to a room, tagged with its WebRtcSignalType.
/// </summary>
public class SendWebRtcSignalCommand : Command
{
    public string RoomId { get; set; }
    public WebRtcSignalType SignalType { get; set; }
    public string Signal { get; set; }
}

/// <summary>
/// Asks an agent for an MSRA invitation for a given session id and password. The result comes
/// wrapped in AgentResponse&lt;MsraInvitationDto&gt;.
/// </summary>
public class RequestMsraInvitationCommand : IRequest<AgentResponse<MsraInvitationDto>>
{
    public Guid AgentId { get; set; }
    public string SessionId { get; set; }
    public string Password { get; set; }
}

/// <summary>
/// Targets the help offer by IP and account strings rather than by an agent id, and is answered
/// with an ICommandResult.
/// </summary>
public class OfferMsraHelpCommand : IRequest<ICommandResult>
{
    public string TargetIp { get; set; }
    public string TargetAccount { get; set; }
}

/// <summary>
/// AgentIds starts as an empty list, so a request that omits it yields zero ids rather than null. A
/// single RegistrationStatus value accompanies the whole list.
/// </summary>
public class ChangeAgentRegistrationStatusCommand : IRequest<ICommandResult>
{
    public List<Guid> AgentIds { get; set; } = new();
    public AgentRegistrationStatus RegistrationStatus { get; set; }
}
