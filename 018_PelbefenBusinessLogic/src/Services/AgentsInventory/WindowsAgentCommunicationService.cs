/*
 * Handles traffic from Windows agents. Registration first looks for a stored Agent by ITM id, then
 * by Pelbefen id, then by filtered hardware identifiers. It updates a match, or creates a new
 * Agent only while the count of active Windows agents is below the limit in the decrypted license.
 * It then records the vendor and restores an archived or liquidated asset. Ping, session and
 * TeamViewer updates change stored agents through the same DAOContext, whose CommitAsync persists
 * the entity edits. Scan commands are mapped to tenant-stamped DTOs and written as JSON files into
 * folders given by IScanFilesPathProvider.
 */
#nullable disable
namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

using AutoMapper;
using Microsoft.AspNetCore.DataProtection;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Commands;
using System.Linq;

/// <summary>
/// Service responsible for handling agent communication logic.
/// </summary>
public class WindowsAgentCommunicationService {
    public const string HARDWARE_SCAN_CRYPTOGRAPHY_PASSWORD = "<HARDWARE_SCAN_CRYPTOGRAPHY_PASSWORD>";
    public const string SOFTWARE_SCAN_CRYPTOGRAPHY_PASSWORD = "<SOFTWARE_SCAN_CRYPTOGRAPHY_PASSWORD>";
    /// <summary>
    /// The only data access used by the methods below, shared with the AssetManagementService that
    /// Register creates.
    /// </summary>
    private DAOContext context;
    private readonly IDataProtectionProvider dataProtectionProvider;
    private readonly IAgentHubService agentHubService;
    private readonly IMapper mapper;
    /// <summary>
    /// Passed, with the context, to the AssetManagementService that restores an asset during
    /// registration.
    /// </summary>
    private readonly IServiceProvider serviceProvider;

    public WindowsAgentCommunicationService(DAOContext context,
                                    IDataProtectionProvider dataProtectionProvider,
                                    IAgentHubService agentHubService,
                                    IMapper mapper,
                                    IServiceProvider serviceProvider) {
        this.context = context;
        this.dataProtectionProvider = dataProtectionProvider;
        this.agentHubService = agentHubService;
        this.mapper = mapper;
        this.serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Registrs or updates Windows agent data based on the registration command.
    /// </summary>
    public async Task<Guid?> Register(WindowsAgentRegisterCommand r) {
        // Stays null when a new agent is refused by the license limit, so callers get null instead
        // of an id.
        Guid? result = null;

        // Lookup order is the ITM id, then the Pelbefen id, then hardware identifiers.
        var existingWindowsAgent = await FindAgentForRegistration(r);

        if (existingWindowsAgent == null) {
            var activeWindowsAgents = await context.AgentRepository.GetTotalActiveWindowsAgents();
            var endpointWindowsActiveLimit = await GetEndpointWindowsLimit();
            // The comparison is strict: with 50 active agents and a limit of 50, 50 < 50 is false
            // and no agent is added. A missing license gives a limit of 0, which refuses every new
            // agent.
            var isBelowEndpointWindowsLimit = activeWindowsAgents < endpointWindowsActiveLimit;

            if (isBelowEndpointWindowsLimit) {
                result = await AddNewWindowsAgent(r);
            }
        } else {
            // A matched agent keeps its id and is updated whatever the license count, so known
            // agents can always re-register.
            result = existingWindowsAgent.Id;
            await UpdateWindowsAgent(existingWindowsAgent, r);
        }

        // Uses the same "family (model)" format as Agent.Model, e.g. SystemFamily "F1" and Model
        // "M1" give "F1 (M1)". It runs even when a new agent was refused.
        var sysInfoToAdd = $"{r.AgentIdentificationData.SystemFamily} ({r.AgentIdentificationData.Model})";
        await context.AssetVendorRepository.AddOrUpdate(r.AgentIdentificationData.Vendor, sysInfoToAdd);

        // The null-conditional checks skip newly added agents. The dates are the ones loaded
        // before UpdateWindowsAgent, which does not change them.
        if (existingWindowsAgent?.ArchivingDate != null || existingWindowsAgent?.LiquidatedDate != null) {
            var assetId = await context.AssetRepository.GetAssetIdByAgentId(existingWindowsAgent.Id);

            if (assetId.HasValue) {
                // A new AssetManagementService is built for each restore and shares this service's
                // context.
                await new AssetManagementService(context, serviceProvider).RestoreAsset(assetId.Value);
            }
        }

        return result;
    }

    /// <summary>
    /// Finds an existing agent for registration based on the provided registration data.
    /// </summary>
    public async Task<Agent?> FindAgentForRegistration(WindowsAgentRegisterCommand registration) {
        // Stays null when none of the three lookups finds an agent, which makes Register treat the
        // agent as new.
        Agent? existingAgent = null;

        // An Id of -1 means the agent has no ITM id. The ITM id takes priority over PelbefenId
        // when both are present.
        if (registration.AgentIdentificationData.Id != -1) {
            // If the repository returns several agents, the first one in its order is used.
            existingAgent = (await context.AgentRepository.GetWindowsAgentByITMId(registration.AgentIdentificationData.Id))
                         .Data
                         .FirstOrDefault();
        }

        if (existingAgent == null && registration.AgentIdentificationData.PelbefenId.HasValue) {
            // Runs only when the ITM lookup found nothing, or was skipped, and a Pelbefen id was
            // sent.
            existingAgent = (await context.AgentRepository.GetAsync(registration.AgentIdentificationData.PelbefenId.Value, new DataQuery()))
                         .Data
                         .FirstOrDefault();
        }

        // The hardware-based lookup is used only when the agent sent no ITM id (-1). An agent that
        // sends an ITM id which does not match is never matched by hardware, and unless its
        // Pelbefen id matches, it is treated as new.
        if (existingAgent == null && registration.AgentIdentificationData.Id == -1) {
            // Each identifier is reduced to the values that are neither excluded nor left out by
            // configuration before the repository search.
            var identificationParams = await GetIdentificationParams(registration.AgentIdentificationData);

            existingAgent = (await context.AgentRepository.GetWindowsAgentByParams(identificationParams.ServiceTag,
                                                                                   identificationParams.NetworkName,
                                                                                   identificationParams.HddSerialNumber,
                                                                                   identificationParams.MotherBoardSerialNumber))
                                .Data
                                .FirstOrDefault();
        }

        return existingAgent;
    }

    /// <summary>
    /// Updates the agent's last seen date based on the ping command data.
    /// </summary>
    public async Task<bool> Ping(PelbefenAgentPingCommand r) {
        // Returns false when no agent has this id. Otherwise the agent is marked active and its
        // last seen date is set to now.
        var updateResult = await UpdateAgentsLastSeenDate(r.AgentId);
        return updateResult;
    }

    /// <summary>
    /// Updates the last seen date for multiple Windows agents based on the ping command data.
    /// </summary>
    public async Task<bool> Ping(WindowsAgentPingCommand r) {
        // The int ids are handed to the repository in a single call, and its result is returned as
        // given.
        var updateResult = await UpdateAgentsLastSeenDate(r.AgentIds);
        return updateResult;
    }

    /// <summary>
    /// Updates the agent's session based on the update session command data.
    /// </summary>
    public async Task<bool> UpdateSession(WindowsAgentUpdateSessionCommand r) {
        // The Pelbefen id is used directly when the agent sends one. Otherwise it is resolved from
        // the ITM id, and false is returned when neither resolves.
        var agentPelbefenId = r.PelbefenAgentId ?? await context.AgentRepository.GetWindowsAgentIdByITMId(r.AgentId);

        // Covers both a missing Pelbefen id and an ITM id that matched no agent.
        if (!agentPelbefenId.HasValue)
            return false;

        return await UpdateSession(agentPelbefenId.Value, r.SessionData);
    }

    /// <summary>
    /// Updates the agent's TeamViewer ID based on the update command data.
    /// </summary>
    public async Task<bool> UpdateTeamViewerId(WindowsAgentTeamViewerIdUpdateCommand r) {
        // The int agent id and the TeamViewer id are passed unchanged to the repository update.
        return await UpdateTeamViewerId(r.AgentId, r.TeamViewerId);
    }

    /// <summary>
    /// Writes a hardware scan as a file into the hardware scans directory.
    /// </summary>
    public async Task PushHardwareScan(Guid tenantId, CreateWindowsHardwareScanCommand hardwareScan, IScanFilesPathProvider pathProvider) {
        var hardwareScansPath = pathProvider.HardwareScansPath;
        // The name is "W_", then the Pelbefen agent id when set or else AgentId, then the UTC time
        // as 14 digits (yyyyMMddHHmmss).
        string filename = $"W_{hardwareScan.PelbefenAgentId?.ToString() ?? hardwareScan.AgentId.ToString()}_{DateTime.UtcNow.ToString("yyyyMMddHHmmss")}.json";
        string filePath = System.IO.Path.Combine(hardwareScansPath, filename);

        // Has no effect when the folder exists, and makes sure the write below has a folder to go
        // into.
        Directory.CreateDirectory(hardwareScansPath);

        var dto = mapper.Map<CreateWindowsHardwareScanCommandWithTenantId>(hardwareScan);
        // The tenant id written into the file is taken from context.DralaDexId.
        dto.TenantId = context.DralaDexId;
        string jsonString = JsonConvert.SerializeObject(dto);

        // Writes the whole JSON text in one call, creating the file or replacing one with the same
        // name.
        await File.WriteAllTextAsync(filePath, jsonString);
    }

    /// <summary>
    /// Writes a software scan as a file into the software scans directory.
    /// </summary>
    public async Task PushSoftwareScan(CreateWindowsSoftwareScanCommand softwareScan, IScanFilesPathProvider pathProvider) {
        var softwareScansPath = pathProvider.SoftwareScansPath;
        // Same naming as hardware scans, falling back to Agent_id when no Pelbefen id is set.
        string filename = $"W_{softwareScan.PelbefenAgentId?.ToString() ?? softwareScan.Agent_id.ToString()}_{DateTime.UtcNow.ToString("yyyyMMddHHmmss")}.json";
        string filePath = System.IO.Path.Combine(softwareScansPath, filename);

        Directory.CreateDirectory(softwareScansPath);

        var dto = mapper.Map<CreateWindowsSoftwareScanCommandWithTenantId>(softwareScan);
        // The tenant id is taken from context.DralaDexId, as for hardware scans.
        dto.Tenant_id = context.DralaDexId;
        string jsonString = JsonConvert.SerializeObject(dto);

        await File.WriteAllTextAsync(filePath, jsonString);
    }

    /// <summary>
    /// Gets the endpoint Windows license limit.
    /// </summary>
    private async Task<int> GetEndpointWindowsLimit() {
        // Remains 0 when no license value is stored, and Register then adds no new agents.
        var result = 0;

        var licenseConfiguration = await context.Configuration.GetByKey(Pelbefen.Shared.ConfigurationKey.License);

        var licenseEncKey = licenseConfiguration.Data.FirstOrDefault()?.Value;

        if (string.IsNullOrEmpty(licenseEncKey))
            return result;

        BravinexCryptoService cryptoService = new BravinexCryptoService();

        // The stored value is decrypted into JSON text, which is then read as a PelbefenLicense.
        string licenseKey = cryptoService.DecryptLines(licenseEncKey);
        var pelbefenLicense = JsonConvert.DeserializeObject<PelbefenLicense>(licenseKey);

        result = pelbefenLicense!.EndpointWindowsLimit;

        return result;
    }

    /// <summary>
    /// Gets the identification parameters for the agent based on the provided data.
    /// </summary>
    private async Task<WindowsAgentIdentificationParams> GetIdentificationParams(WindowsAgentIdentificationDto identificationData) {
        // Fallback list passed to GetValueByKey. Its entries are separated by semicolons, as in
        // every exclusion list below.
        var excludedServiceTagsConfiguration = "System Serial Number;*O.E.M.;00000000;N/A";
        var excludedServiceTags = await context.Configuration.GetValueByKey(ConfigurationKey.WindowsAgentIdentification_ExcludedServiceTags, excludedServiceTagsConfiguration);
        var excludedHddSNs = await context.Configuration.GetValueByKey(ConfigurationKey.WindowsAgentIdentification_ExcludedHddSNs, "");
        var exludedNetworkNames = await context.Configuration.GetValueByKey(ConfigurationKey.WindowsAgentIdentification_ExcludedNetworkNames, "");
        var excludedMotherBoardSNs = await context.Configuration.GetValueByKey(ConfigurationKey.WindowsAgentIdentification_ExcludedMotherBoardSNs, "");
        // The fallback list holds only ServiceTag, so the other three identifiers are used only
        // when configured.
        var configurationIdentificationParams = await context.Configuration.GetValueByKey(ConfigurationKey.WindowsAgentIdentification_Params, "ServiceTag");

        WindowsAgentIdentificationParams windowsAgentIdentificationParams = new WindowsAgentIdentificationParams();

        // Each identifier is kept only when it is non-empty and not on its exclusion list.
        if (ValidateIdentificationParameter(identificationData.ServiceTag, excludedServiceTags)) {
            windowsAgentIdentificationParams.ServiceTag = identificationData.ServiceTag;
        }

        if (ValidateIdentificationParameter(identificationData.HddSerialNumber, excludedHddSNs)) {
            windowsAgentIdentificationParams.HddSerialNumber = identificationData.HddSerialNumber;
        }

        if (ValidateIdentificationParameter(identificationData.NetworkName, exludedNetworkNames)) {
            windowsAgentIdentificationParams.NetworkName = identificationData.NetworkName;
        }

        if (ValidateIdentificationParameter(identificationData.MotherBoardSerialNumber, excludedMotherBoardSNs)) {
            windowsAgentIdentificationParams.MotherBoardSerialNumber = identificationData.MotherBoardSerialNumber;
        }

        // The validated identifiers are narrowed to those named in the configured parameter list.
        var identificationParams = GetIdentificationParamsByConfig(windowsAgentIdentificationParams, configurationIdentificationParams);

        // If the narrowing leaves nothing, the first non-empty validated identifier that
        // GetFirstNotNullOrEmptyParameter reports is used instead. For example, with only
        // ServiceTag configured and a service tag of "N/A" excluded, a valid HDD serial can still
        // drive the lookup.
        if (!identificationParams.AnyNotNullOrEmpty()) {
            var firstNotNullOrEmptyProp = windowsAgentIdentificationParams.GetFirstNotNullOrEmptyParameter();

            identificationParams.SetParam(firstNotNullOrEmptyProp.Key, firstNotNullOrEmptyProp.Value);
        }

        return identificationParams;
    }

    /// <summary>
    /// Validates the identification parameter against an excluded list.
    /// </summary>
    private bool ValidateIdentificationParameter(string value, string excludedList) {
        // The comparison ignores letter case and is against whole entries, so "n/a" matches "N/A".
        // An empty list splits into one empty entry, which never equals a non-empty value, so
        // nothing is excluded.
        return !string.IsNullOrEmpty(value) && !excludedList.Split(';').Any(x => x.ToLower() == value.ToLower());
    }

    /// <summary>
    /// Filters the identification parameters based on the configured parameters.
    /// </summary>
    private WindowsAgentIdentificationParams GetIdentificationParamsByConfig(WindowsAgentIdentificationParams allParams, string configIdentificationParams) {
        WindowsAgentIdentificationParams result = new WindowsAgentIdentificationParams();

        // nameof yields the property name. Entries must therefore match it exactly and with the
        // same case, and they are not trimmed: in "ServiceTag; NetworkName" the second entry does
        // not match NetworkName.
        if (configIdentificationParams.Split(';').Contains(nameof(allParams.ServiceTag))) {
            result.ServiceTag = allParams.ServiceTag;
        }

        if (configIdentificationParams.Split(';').Contains(nameof(allParams.HddSerialNumber))) {
            result.HddSerialNumber = allParams.HddSerialNumber;
        }

        if (configIdentificationParams.Split(';').Contains(nameof(allParams.NetworkName))) {
            result.NetworkName = allParams.NetworkName;
        }

        if (configIdentificationParams.Split(';').Contains(nameof(allParams.MotherBoardSerialNumber))) {
            result.MotherBoardSerialNumber = allParams.MotherBoardSerialNumber;
        }

        return result;
    }

    /// <summary>
    /// Adds a new Windows agent based on the registration command.
    /// </summary>
    private async Task<Guid> AddNewWindowsAgent(WindowsAgentRegisterCommand registerCommand) {
        // The later .Value throws InvalidOperationException if no Windows agent type id is found.
        var agentTypeWindows = await context.AgentTypeRepository.GetAgentTypeIdBySystemCode(SystemTypeCode.AgentTypeWindows);

        // A Pelbefen id sent by the agent becomes both the agent Id and its AssetId. Otherwise a
        // new Guid is used and AssetId stays null.
        Agent agentToAdd = new Agent {
            Id = registerCommand.AgentIdentificationData.PelbefenId ?? Guid.NewGuid(),
            ITMAgentId = registerCommand.AgentIdentificationData.Id,
            IsActive = true,
            RegistrationStatus = AgentRegistrationStatus.Pending,
            AgentTypeId = agentTypeWindows!.Value,
            AgentVersion = registerCommand.AgentIdentificationData.AgentVersion,
            ServiceTag = registerCommand.AgentIdentificationData.ServiceTag,
            NetworkName = registerCommand.AgentIdentificationData.NetworkName,
            HddSerialNumber = registerCommand.AgentIdentificationData.HddSerialNumber,
            MotherBoardSerialNumber = registerCommand.AgentIdentificationData.MotherBoardSerialNumber,
            MacAddress = registerCommand.AgentIdentificationData.MacAddress,
            Model = $"{registerCommand.AgentIdentificationData.SystemFamily} ({registerCommand.AgentIdentificationData.Model})",
            Vendor = registerCommand.AgentIdentificationData.Vendor,
            LastIP = registerCommand.AgentIdentificationData.IPAddress,
            TeamViewerId = registerCommand.AgentIdentificationData.TeamViewerId,
            AssetId = registerCommand.AgentIdentificationData.PelbefenId,
            DomainControllerName = registerCommand.AgentIdentificationData.DomainName
        };

        // The domain controller is looked up only when a domain name was sent.
        if (!String.IsNullOrEmpty(registerCommand.AgentIdentificationData.DomainName))
            agentToAdd.DomainControllerId = await context.DomainControllerRepository.GetDomainControllerId(registerCommand.AgentIdentificationData.DomainName);

        agentToAdd.LoggedUser = registerCommand.SessionData?.LoggedUser;
        agentToAdd.CreatedDate = DateTime.UtcNow;
        // An activity time sent by the agent takes precedence over the current UTC time.
        agentToAdd.LastSeenDate = registerCommand.LastAgentActive.HasValue ? registerCommand.LastAgentActive.Value : DateTime.UtcNow;

        await context.AgentRepository.AddAsync(agentToAdd);
        // Without this commit the new agent is not stored. The returned Id was assigned before the
        // insert.
        await context.CommitAsync();

        return agentToAdd.Id;
    }
    /// <summary>
    /// Updates an existing Windows agent based on the registration command.
    /// </summary>
    private async Task<int> UpdateWindowsAgent(Agent agent, WindowsAgentRegisterCommand registerCommand) {
        // Overwrites the reported hardware and network fields. Id, ITMAgentId, RegistrationStatus,
        // AssetId and CreatedDate keep their stored values.
        agent.IsActive = true;
        agent.AgentVersion = registerCommand.AgentIdentificationData.AgentVersion;
        agent.ServiceTag = registerCommand.AgentIdentificationData.ServiceTag;
        agent.NetworkName = registerCommand.AgentIdentificationData.NetworkName;
        agent.HddSerialNumber = registerCommand.AgentIdentificationData.HddSerialNumber;
        agent.MotherBoardSerialNumber = registerCommand.AgentIdentificationData.MotherBoardSerialNumber;
        agent.MacAddress = registerCommand.AgentIdentificationData.MacAddress;
        agent.Model = $"{registerCommand.AgentIdentificationData.SystemFamily} ({registerCommand.AgentIdentificationData.Model})";
        agent.Vendor = registerCommand.AgentIdentificationData.Vendor;
        agent.LastIP = registerCommand.AgentIdentificationData.IPAddress;
        agent.TeamViewerId = registerCommand.AgentIdentificationData.TeamViewerId;
        agent.DomainControllerName = registerCommand.AgentIdentificationData.DomainName;

        // When the domain name is empty, DomainControllerId keeps its stored value while
        // DomainControllerName takes the new empty value.
        if (!String.IsNullOrEmpty(registerCommand.AgentIdentificationData.DomainName))
            agent.DomainControllerId = await context.DomainControllerRepository.GetDomainControllerId(registerCommand.AgentIdentificationData.DomainName);

        agent.LoggedUser = registerCommand.SessionData?.LoggedUser;
        agent.LastSeenDate = registerCommand.LastAgentActive.HasValue ? registerCommand.LastAgentActive.Value : DateTime.UtcNow;

        await context.AgentRepository.EditAsync(agent);

        // Returns the count from CommitAsync, which Register does not use.
        return await context.CommitAsync();
    }

    /// <summary>
    /// Updates the last seen date for a given agent ID.
    /// </summary>
    private async Task<bool> UpdateAgentsLastSeenDate(Guid id) {
        // Looks the agent up by its Guid. An unknown id returns false without writing.
        var agent = (await context.AgentRepository.GetAsync(id)).Data.FirstOrDefault();

        if (agent == null) {
            return false;
        }

        // A ping also reactivates an agent that was marked inactive.
        agent.IsActive = true;
        agent.LastSeenDate = DateTime.UtcNow;

        await context.AgentRepository.EditAsync(agent);
        await context.CommitAsync();

        return true;
    }

    /// <summary>
    /// Updates the last seen date for multiple Windows agents based on their ITM Agent IDs.
    /// </summary>
    private async Task<bool> UpdateAgentsLastSeenDate(List<int> agentIds) {
        // The repository performs the bulk update, and its result is returned unchanged.
        return await context.AgentRepository.UpdateLastSeenDateAgents(agentIds);
    }

    /// <summary>
    /// Updates the session information for a given Windows agent.
    /// </summary>
    private async Task<bool> UpdateSession(Guid agentId, WindowsSessionDto s) {
        // The repository applies the session data to the agent with this Pelbefen id and reports
        // success.
        return await context.AgentRepository.UpdateSessionAgent(agentId, s);
    }

    /// <summary>
    /// Updates the TeamViewer ID for a given Windows agent.
    /// </summary>
    private async Task<bool> UpdateTeamViewerId(int agentId, string teamViewerId) {
        // The repository stores the new TeamViewer id for the agent with this int id and reports
        // success.
        return await context.AgentRepository.UpdateTeamViewerId(agentId, teamViewerId);
    }
}
