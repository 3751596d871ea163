/*
 * Handles server-side calls from Android agents: registering or refreshing a device, recording
 * pings, locations, hardware and SIM scans, connectivity, notifications, backups, battery and
 * data-transfer figures, and pruning older history. Several methods load the agent through the
 * shared DAOContext, stage a new record, point one of the agent's "last" references at it, and
 * then commit once. Software and file scans do not go to the database here. They are mapped to a
 * tenant-tagged object, serialized to JSON and written to folders supplied by
 * IScanFilesPathProvider. Inventory finds an agent by id or by configured identification
 * parameters. It creates a new agent only while the license limit for the device's activation type
 * has room, and it fires registration rules after that commit.
 */
using AutoMapper;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceBatteryState.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceHardwareSIM.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Commands;
using Pelbefen.Web.DTO.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

public class AndroidAgentCommunicationService
{
    public const string FILE_SCAN_CRYPTOGRAPHY_PASSWORD = "<FILE_SCAN_CRYPTOGRAPHY_PASSWORD>";
    public const string SOFTWARE_SCAN_CRYPTOGRAPHY_PASSWORD = "<SOFTWARE_SCAN_CRYPTOGRAPHY_PASSWORD>";

    /// <summary>
    /// Every method reads and writes through this one context, and methods that stage repository
    /// edits finish with a single CommitAsync so the edits of one call are saved together.
    /// </summary>
    private readonly DAOContext _context;
    private readonly IDataProtectionProvider dataProtectionProvider;
    /// <summary>
    /// Kept so AddNewAndroidAgent can hand it to RulesInvoker when registration rules run.
    /// </summary>
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Maps incoming scan commands to their tenant-tagged counterparts before PushSoftwareScan and
    /// PushFileScan serialize them.
    /// </summary>
    private readonly IMapper mapper;
    
    public AndroidAgentCommunicationService(DAOContext context, IServiceProvider serviceProvider, IMapper mapper)
    {
        _context = context;
        // GetService returns null when no data protection provider is registered, so construction
        // does not fail in that case.
        dataProtectionProvider = serviceProvider.GetService<IDataProtectionProvider>();
        this.serviceProvider = serviceProvider;
        this.mapper = mapper;
    }

    /// <summary>
    /// Stamps LastSeenDate with local server time and commits. An unknown id is ignored without
    /// error and the same id is still returned, so the result does not show whether the agent
    /// exists.
    /// </summary>
    public async Task<Guid?> Ping(Guid id)
    {
        var agent = (await _context.AgentRepository.GetAsync(id)).Data.FirstOrDefault();
        if (agent != null)
        {
            agent.LastSeenDate = DateTime.Now;
            await _context.AgentRepository.EditAsync(agent);
            await _context.CommitAsync();
        }
        
        return id;
    }
    
    /// <summary>
    /// Returns the id of a matching agent after refreshing its details, the id of a newly created
    /// agent, or null when nothing matches and no license slot is open for the device's activation
    /// type.
    /// </summary>
    public async Task<Guid?> Inventory(AndroidAgentIdentificationDto android)
    {
        Guid? outputId = null;
        
        Domain.Entities.AgentsInventory.Agent? agent = null;

        // A supplied AgentId is the only lookup. If it matches nothing, the identification
        // parameters are not tried and the device falls through to the creation path below.
        if (android.AgentId != null)
        {
            var agentResult = await _context.AgentRepository.GetAsync(android.AgentId.Value);
            agent = agentResult.Data.FirstOrDefault();
        }
        else
        {
            var identificationParams = await GetIdentificationParams(android);
            // With no usable parameter the repository is not queried, agent stays null, and a new
            // agent may be created.
            if (identificationParams.AnyNotNullOrEmpty())
            {
                var agentResult = await _context.AgentRepository.GetAndroidAgentByParams(identificationParams.SerialNo, identificationParams.IMEINo, identificationParams.MacAddress);
                // Several agents can match the serial, IMEI or MAC address; the one seen most
                // recently wins.
                agent = agentResult.Data.OrderByDescending(a => a.LastSeenDate).FirstOrDefault();
            }
        }
        
        if (agent == null)
        {
            var calculator = new LicenseCalculator(_context);
            
            // The branches are tried in order, and each compares the current count for one
            // activation type against its limit. For example, a standard activation with 10 of 10
            // used fails this test; unless another activation flag is also set, no agent is
            // created and null is returned.
            if (android.IsStandardActivation && await calculator.GetTotalEndpointStandardAndroids() < await calculator.GetTotalEndpointStandardAndroidsLimit())
            {
                outputId = await AddNewAndroidAgent(android);
            }
            else if (android.IsDeviceOwnerActivation && await calculator.GetTotalEndpointDeviceOwnerAndroids() < await calculator.GetTotalEndpointDeviceOwnerAndroidsLimit())
            {
                outputId = await AddNewAndroidAgent(android);
            }
            else if (android.IsWorkProfileActivation && await calculator.GetTotalEndpointWorkProfileAndroids() < await calculator.GetTotalEndpointWorkProfileAndroidsLimit())
            {
                outputId = await AddNewAndroidAgent(android);
            }
        }
        else
        {
            // The existing id is returned whatever UpdateAndroidAgent commits; its count result is
            // not used.
            outputId = agent.Id;
            
            await UpdateAndroidAgent(agent, android);
        }
        
        return outputId;
    }
    
    /// <summary>
    /// Adds a location row and points the agent's LastMobileDeviceLocationId at it, and one commit
    /// saves both. The agent must exist: an unknown AgentId leaves agent null, and the assignment
    /// below throws before anything is staged.
    /// </summary>
    public async Task<Guid> UpdateLocation(MobileAgentLocationCommand location)
    {
        var agentResult = await _context.AgentRepository.GetAsync(location.AgentId);
        var agent = agentResult.Data.FirstOrDefault();

        var newLocation = new MobileDeviceLocation();
        newLocation.Latitude = location.Latitude;
        newLocation.Longitude = location.Longitude;
        newLocation.City = location.City;
        newLocation.CreatedDate = DateTime.Now;
        newLocation.AgentId = location.AgentId;
        
        agent.LastMobileDeviceLocationId = newLocation.Id;
        
        await _context.MobileDeviceLocationRepository.AddAsync(newLocation);
        await _context.AgentRepository.EditAsync(agent);
        await _context.CommitAsync();

        return newLocation.Id;
    }

    /// <summary>
    /// Delegates pruning to the repository, which decides what counts as old; no commit is issued
    /// here.
    /// </summary>
    public async Task RemoveOldAgentLocationHistory(Guid agentId)
    {
        await _context.AgentRepository.RemoveOldAgentLocationHistory(agentId);
    }

    /// <summary>
    /// Nothing is written to the database. The command is tagged with the context's tenant id,
    /// serialized with Newtonsoft.Json and written as a file into the software scans folder.
    /// </summary>
    public async Task PushSoftwareScan(MobileAgentSoftwareScanCommand software, IScanFilesPathProvider pathProvider)
    {
        var scanFolderPath = pathProvider.SoftwareScansPath;
        // The name is M_, then a 14-digit UTC timestamp to the second, then the agent id. Two
        // scans from one agent within the same second map to the same name, and the later one
        // overwrites the earlier.
        var scanFileName = $"M_{DateTime.UtcNow.ToString("yyyyMMddHHmmss")}_{software.AgentId}.json";
        var scanFilePath = System.IO.Path.Combine(scanFolderPath, scanFileName);
        // CreateDirectory does nothing when the folder already exists, so it can run on every
        // push.
        Directory.CreateDirectory(scanFolderPath);
		// The same JSON is also written under this underscore-prefixed name, before the plain name
		// is written, so both files end with identical content.
		var agentDataFileNameTemp = "_" + scanFileName;
		var agentDataFileNameTempFillPath = System.IO.Path.Combine(scanFolderPath, agentDataFileNameTemp);

		var scanObjectWithTenant = mapper.Map<MobileAgentSoftwareScanCommandWithTenantId>(software);
		// TenantId is not part of the incoming command. It is filled from the context's DralaDexId
		// after mapping, so the written JSON carries it.
		scanObjectWithTenant.TenantId = _context.DralaDexId;

		var jsonData = JsonConvert.SerializeObject(scanObjectWithTenant);

		await File.WriteAllTextAsync(agentDataFileNameTempFillPath, jsonData);
		await File.WriteAllTextAsync(scanFilePath, jsonData);
    }
    
    /// <summary>
    /// Follows the same file-based flow as PushSoftwareScan, but writes into the file scans folder
    /// and writes only once.
    /// </summary>
    public async Task PushFileScan(MobileDeviceFileScanCommand fileScan, IScanFilesPathProvider pathProvider)
    {
        var scanFolderPath = pathProvider.FileScansPath;
        // Here the agent id comes before the timestamp, the reverse of the software scan file
        // name.
        var scanFileName = $"M_{fileScan.AgentId}_{DateTime.UtcNow.ToString("yyyyMMddHHmmss")}.json";
        var scanFilePath = System.IO.Path.Combine(scanFolderPath, scanFileName); 
        Directory.CreateDirectory(scanFolderPath);

		var scanObjectWithTenant = mapper.Map<MobileDeviceFileScanCommandWithTenantId>(fileScan);
		scanObjectWithTenant.TenantId = _context.DralaDexId;

		var jsonData = JsonConvert.SerializeObject(scanObjectWithTenant);
        await File.WriteAllTextAsync(scanFilePath, jsonData);
    }
    
    /// <summary>
    /// Creates a generic ScanHardware header and a ScanMobileDeviceHardware row holding the
    /// mobile-specific figures, and makes the header the agent's latest hardware scan. The agent
    /// must exist, since agent.Id is read first.
    /// </summary>
    public async Task<Guid> PushHardwareScan(MobileAgentHardwareScanCommand hardware)
    {
        var agentResult = await _context.AgentRepository.GetAsync(hardware.AgentId);
        var agent = agentResult.Data.FirstOrDefault();
        
        var scan = new ScanHardware();
        scan.AgentId = agent.Id;
        scan.ScanDate = DateTime.Now;

        await _context.ScanHardware.AddAsync(scan);

        // scan.Id is read after the header is staged, and the same id links the mobile detail row.
        // The single commit below then saves the agent pointer, the header and the detail row
        // together.
        agent.LastScanHardwareId = scan.Id;

        await _context.AgentRepository.EditAsync(agent);

        var mobileScan = new ScanMobileDeviceHardware()
        {
            ScanHardwareId = scan.Id,
            CPUCores = hardware.CPUCores,
            CPUArchitecture = hardware.CPUArchitecture,
            RAM = hardware.RAM,
            InternalStorage = hardware.InternalStorage
        };

        await _context.ScanMobileDeviceHardwareRepository.AddAsync(mobileScan);
        await _context.CommitAsync();
        
        return scan.Id;
    }
    
    /// <summary>
    /// Records one SIM scan header with one ScanMobileDeviceSIM row per reported slot, and makes
    /// that header the agent's latest SIM scan.
    /// </summary>
    public async Task<Guid> PushHardwareSIMScan(MobileDeviceHardwareSIMScanCommand command)
    {
        var agentResult = await _context.AgentRepository.GetAsync(command.AgentId);
        var agent = agentResult.Data.FirstOrDefault();

        var scanSIM = new ScanMobileDeviceHardwareSIM()
        {
            AgentId = command.AgentId
        };

        // The agent pointer and each slot row take scanSIM.Id before the header itself is staged;
        // all of them are committed together at the end.
        agent.LastScanMobileDeviceHardwareSIMId = scanSIM.Id;

        // An empty Slots collection still produces a header with no slot rows. A null collection
        // throws here, after the agent has been repointed in memory but before anything is
        // committed.
        foreach (var sim in command.Slots)
        {
            var scan = new ScanMobileDeviceSIM(sim);
            scan.ScanMobileDeviceHardwareSIMId = scanSIM.Id;

            await _context.ScanMobileDeviceSIMRepository.AddAsync(scan);
        }

        await _context.AgentRepository.EditAsync(agent);

        scanSIM.ScanDate = DateTime.Now;
        await _context.ScanMobileDeviceHardwareSIMRepository.AddAsync(scanSIM);
        await _context.CommitAsync();

        return scanSIM.Id;
    }

    public async Task RemoveOldAgentSIMScanHistory(Guid agentId)
    {
        await _context.AgentRepository.RemoveOldScanMobileDeviceSIM(agentId);
    }
    
    /// <summary>
    /// Each agent points at a single connectivity row, which is overwritten on every report rather
    /// than growing a history.
    /// </summary>
    public async Task<Guid> UpdateConnectivity(UpdateMobileDeviceConnectivityCommand command)
    {
        var agentResult = await _context.AgentRepository.GetAsync(command.AgentId);
        var agent = agentResult.Data.FirstOrDefault();

        MobileDeviceConnectivity? connectivity = null;

        // If the agent holds an id but that row is missing, connectivity stays null, and a fresh
        // row replaces the dangling reference below.
        if (agent.MobileDeviceConnectivityId != null)
        {
            var result = await _context.MobileDeviceConnectivityRepository.GetAsync(agent.MobileDeviceConnectivityId.Value);
            connectivity = result.Data.FirstOrDefault();
        }

        bool existingConnectivity = connectivity != null;

        if (!existingConnectivity)
        {
            // The id is given here, so the agent points at the row that is added below.
            connectivity = new MobileDeviceConnectivity { Id = Guid.NewGuid() };
            agent.MobileDeviceConnectivityId = connectivity.Id;
        }

        connectivity.IsWiFiEnabled = command.IsWiFiEnabled;
        connectivity.IsMobileDataEnabled = command.IsMobileDataEnabled;
        connectivity.IsNFCEnabled = command.IsNFCEnabled;
        connectivity.IsBluetoothEnabled = command.IsBluetoothEnabled;
        connectivity.IsLocationEnabled = command.IsLocationEnabled;
        connectivity.WiFiSSID = command.WiFiSSID;
        connectivity.WiFiBSSID = command.WiFiBSSID;
        
        // An existing row needs only its own edit and a new UpdatedDate. The agent is edited only
        // in the new-row case, because only then does its pointer change.
        if (existingConnectivity)
        {
            connectivity.UpdatedDate = DateTime.Now;
            await _context.MobileDeviceConnectivityRepository.EditAsync(connectivity);
        }
        else
        {
            await _context.AgentRepository.EditAsync(agent);
            
            connectivity.CreatedDate = DateTime.Now;
            connectivity.UpdatedDate = DateTime.Now;
            await _context.MobileDeviceConnectivityRepository.AddAsync(connectivity);
        }
        
        await _context.CommitAsync();

        return connectivity.Id;
    }

    /// <summary>
    /// Stores every notification as a history row. For the connectivity and private-mode types it
    /// also updates the current state the notification describes.
    /// </summary>
    public async Task<Guid> AddNotification(CreateMobileDeviceNotificationCommand command)
    {
        var agentResult = await _context.AgentRepository.GetAsync(command.AgentId);
        var agent = agentResult.Data.FirstOrDefault();

        bool connectivityConnected = false;
        MobileDeviceConnectivity? connectivity = null;
        
        // Only these eight toggle types load the connectivity row. For every other type,
        // connectivity stays null and the chain below changes nothing.
        if (command.NotificationType == MobileAgentNotificationType.WiFiEnabled ||
            command.NotificationType == MobileAgentNotificationType.WiFiDisabled ||
            command.NotificationType == MobileAgentNotificationType.NFCEnabled ||
            command.NotificationType == MobileAgentNotificationType.NFCDisabled ||
            command.NotificationType == MobileAgentNotificationType.BluetoothEnabled ||
            command.NotificationType == MobileAgentNotificationType.BluetoothDisabled ||
            command.NotificationType == MobileAgentNotificationType.LocationEnabled ||
            command.NotificationType == MobileAgentNotificationType.LocationDisabled)
        {
            if (agent.MobileDeviceConnectivityId != null)
            {
                connectivity = (await _context.MobileDeviceConnectivityRepository.GetAsync(agent.MobileDeviceConnectivityId.Value)).Data.FirstOrDefault();
            }
        }
        
        // This is also false when the agent has no connectivity row yet. A toggle is then only
        // logged as a notification and no row is created, unlike in UpdateConnectivity.
        connectivityConnected = connectivity != null;

        // Wi-Fi and mobile data are treated as exclusive: enabling Wi-Fi marks mobile data off,
        // and disabling Wi-Fi marks mobile data on.
        if (connectivityConnected && command.NotificationType == MobileAgentNotificationType.WiFiEnabled)
        {
            connectivity.IsWiFiEnabled = true;
            connectivity.IsMobileDataEnabled = false;
        }
        else if (connectivityConnected && command.NotificationType == MobileAgentNotificationType.WiFiDisabled)
        {
            connectivity.IsWiFiEnabled = false;
            connectivity.IsMobileDataEnabled = true;
        }
        else if (connectivityConnected && command.NotificationType == MobileAgentNotificationType.NFCEnabled)
        {
            connectivity.IsNFCEnabled = true;
        }
        else if (connectivityConnected && command.NotificationType == MobileAgentNotificationType.NFCDisabled)
        {
            connectivity.IsNFCEnabled = false;
        }
        else if (connectivityConnected && command.NotificationType == MobileAgentNotificationType.BluetoothEnabled)
        {
            connectivity.IsBluetoothEnabled = true;
        }
        else if (connectivityConnected && command.NotificationType == MobileAgentNotificationType.BluetoothDisabled)
        {
            connectivity.IsBluetoothEnabled = false;
        }
        else if (connectivityConnected && command.NotificationType == MobileAgentNotificationType.LocationEnabled)
        {
            connectivity.IsLocationEnabled = true;
        }
        else if (connectivityConnected && command.NotificationType == MobileAgentNotificationType.LocationDisabled)
        {
            connectivity.IsLocationEnabled = false;
        }

        MobileDeviceNotification notification = new MobileDeviceNotification();
        notification.AgentId = command.AgentId;
        notification.NotificationType = command.NotificationType;
        // The command carries a Unix timestamp, which is cast to double so UnixTimestampToDateTime
        // can convert it.
        notification.NotificationDate = ((double)command.NotificationDate).UnixTimestampToDateTime();

        if (connectivityConnected)
        {
            connectivity.UpdatedDate = DateTime.Now;
            await _context.MobileDeviceConnectivityRepository.EditAsync(connectivity);
        }

        if (command.NotificationType == MobileAgentNotificationType.PrivateModeEnabled)
        {
            agent.IsInPrivateMode = true;
        }
        else if (command.NotificationType == MobileAgentNotificationType.PrivateModeDisabled)
        {
            agent.IsInPrivateMode = false;
        }

        // The agent is edited on every call, even when neither private-mode branch ran.
        await _context.AgentRepository.EditAsync(agent);
        await _context.MobileDeviceNotificationRepository.AddAsync(notification);
        await _context.CommitAsync();

        return notification.Id;
    }

    /// <summary>
    /// Removes the agent's notification history older than the given cutoff through the repository,
    /// without committing here.
    /// </summary>
    public async Task RemoveOldAgentNotificationHistory(Guid agentId, DateTime olderThan)
    {
        await _context.AgentRepository.RemoveOldMobileDeviceNotificationHistory(agentId, olderThan);
    }

    /// <summary>
    /// No agent lookup is made. The backup row is stored with whatever AgentId the command carries,
    /// and FileData must not be null because its FileId is read.
    /// </summary>
    public async Task<Guid> AddBackup(CreateMobileDeviceBackupCommand command)
    {
        MobileDeviceBackup backup = new MobileDeviceBackup();
        backup.AgentId = command.AgentId;
        backup.BackupType = command.BackupType;
        backup.BackupDate = command.BackupDate;
        backup.FileId = command.FileData.FileId;
        
        await _context.MobileDeviceBackupRepository.AddAsync(backup);
        await _context.CommitAsync();

        return backup.Id;
    }
    
    /// <summary>
    /// Unlike the other push methods, this one checks for a missing agent and throws a plain
    /// Exception before staging anything.
    /// </summary>
    public async Task<Guid> CreateBatteryState(CreateMobileDeviceBatteryStateCommand command)
    {
        var agent = (await _context.AgentRepository.GetAsync(command.AgentId)).Data.FirstOrDefault();

        if (agent == null)
        {
            throw new Exception("Device not found!");
        }

        var batteryState = new MobileDeviceBatteryState(command);

        agent.LastMobileDeviceBatteryStateId = batteryState.Id;
        
        await _context.AgentRepository.EditAsync(agent);
        // Create battery state for agent.
        await _context.MobileDeviceBatteryStateRepository.AddAsync(batteryState);
        
        await _context.CommitAsync();

        return batteryState.Id;
    }

    public async Task RemoveOldAgentBatteryHistory(Guid agentId)
    {
        await _context.AgentRepository.RemoveOldAgentBatteryHistory(agentId);
    }
    
    /// <summary>
    /// Keeps one row per agent, calendar day and package name. A repeat report for the same day
    /// replaces the byte counts rather than adding to them: 100 bytes sent, then 250 later that
    /// day, leaves 250. The result is always true when no exception occurs.
    /// </summary>
    public async Task<bool> PushDataTransfer(CreateMobileDeviceDataTransferCommand command)
    {
        // .Date drops the time of day, so every entry in one command falls into the same day
        // bucket.
        var transferDate = ((double)command.TransferDate).UnixTimestampToDateTime().Date;
        
        foreach (var transfer in command.Data)
        {
            // The application id is looked up by package name for each entry and stored on the
            // row.
            var applicationId = await _context.UniqueMobileDeviceAppRepository.GetUniqueApplicationId(transfer.PackageName);
            
            var existingTransfer = (await _context.MobileDeviceDataTransferRepository.GetDataTransferDay(command.AgentId, transferDate, transfer.PackageName)).Data.FirstOrDefault();
            bool existingDay = existingTransfer != null;
            if (existingTransfer == null)
            {
                existingTransfer = new MobileDeviceDataTransfer();
            }

            existingTransfer.BytesSent = transfer.BytesSent;
            existingTransfer.BytesReceived = transfer.BytesReceived;
            existingTransfer.PackageName = transfer.PackageName;
            existingTransfer.TransferDate = transferDate;
            // NetworkType is not part of the lookup, so a day row keeps the network type of the
            // latest report for that package.
            existingTransfer.NetworkType = transfer.NetworkType;
            existingTransfer.UniqueMobileDeviceAppId = applicationId;
            existingTransfer.AgentId = command.AgentId;

            if (!existingDay)
            {
                await _context.MobileDeviceDataTransferRepository.AddAsync(existingTransfer);
            }
            else
            {
                await _context.MobileDeviceDataTransferRepository.EditAsync(existingTransfer);                
            }
        }
        
        await _context.CommitAsync();

        return true;
    }

    public async Task RemoveOldAgentDataTransferHistory(Guid agentId, DateTime olderThan)
    {
        await _context.AgentRepository.RemoveOldMobileDeviceDataTransferHistory(agentId, olderThan);
    }
    
    /// <summary>
    /// Creates an active Android agent from the identification data, with UTC created and last-seen
    /// dates and a fresh AssetId.
    /// </summary>
    private async Task<Guid> AddNewAndroidAgent(AndroidAgentIdentificationDto android)
    {
        // The Android agent type is found by its system code rather than by a fixed id.
        var agentType = await _context.AgentTypeRepository.GetAgentTypeIdBySystemCode(SystemTypeCode.AgentTypeAndroid);
            
        var agentToAdd = new Domain.Entities.AgentsInventory.Agent();
        agentToAdd.IsActive = true;
        agentToAdd.AgentTypeId = agentType.Value;
        agentToAdd.AgentVersion = android.AgentVersion;
        agentToAdd.Name = android.DeviceName;
        agentToAdd.Model = android.DeviceModel;
        agentToAdd.Vendor = android.DeviceVendor;
        agentToAdd.IMEINo = android.IMEINo;
        agentToAdd.SerialNo = android.DeviceSerialNo;
        agentToAdd.MacAddress = android.MacAddress;
        agentToAdd.OperatingSystemVersion = android.OperatingSystemVersion;
        agentToAdd.SecureAndroidId = android.SecureAndroidId;
        agentToAdd.CreatedDate = DateTime.UtcNow;
        agentToAdd.LastSeenDate = DateTime.UtcNow;
        // A person is linked only when the device reports a user identity; otherwise UsedById
        // stays null.
        agentToAdd.UsedById = android.UserIdentityId != null ? await _context.PersonDAORepository.GetPersonIdByIdentity(android.UserIdentityId) : null;
        agentToAdd.MobileDeviceActivationType = android.ActivationType;
        agentToAdd.AssetId = Guid.NewGuid();
            
        await _context.AgentRepository.AddAsync(agentToAdd);
        var commited = await _context.CommitAsync();
        
        // Registration rules run only when the commit reports at least one saved change. They
        // receive the saved agent together with the context and the service provider.
        if (commited != 0)
        {
            await new RulesInvoker(EventType.RegisterNewAndroidAgent, agentToAdd, _context, serviceProvider).Invoke();
        }
        return agentToAdd.Id;
    }
    
    /// <summary>
    /// Refreshes an existing agent's last-seen time and its reported device details, and returns
    /// the commit's count. MacAddress and AssetId keep their stored values.
    /// </summary>
    private async Task<int> UpdateAndroidAgent(Domain.Entities.AgentsInventory.Agent agent, AndroidAgentIdentificationDto android)
    {
        agent.LastSeenDate = DateTime.Now;
        agent.AgentVersion = android.AgentVersion;
        agent.Name = android.DeviceName;
        agent.Model = android.DeviceModel;
        agent.Vendor = android.DeviceVendor;
        agent.IMEINo = android.IMEINo;
        agent.SerialNo = android.DeviceSerialNo;
        agent.OperatingSystemVersion = android.OperatingSystemVersion;
        agent.SecureAndroidId = android.SecureAndroidId;
        
        // Set user if not set and response has user identity.
        if (agent.UsedById == null && android.UserIdentityId != null)
        {
            agent.UsedById = await _context.PersonDAORepository.GetPersonIdByIdentity(android.UserIdentityId);
        }

        agent.MobileDeviceActivationType = android.ActivationType;
        await _context.AgentRepository.EditAsync(agent);
        var commited = await _context.CommitAsync();
        return commited;
    }

    /// <summary>
    /// Returns the identification parameters defined in config that are neither empty nor excluded.
    /// If none of them is set, the first not empty parameter is used.
    /// </summary>
    private async Task<AndroidAgentIdentificationParams> GetIdentificationParams(AndroidAgentIdentificationDto identificationData)
    {
        // These exclusion lists feed ValidateIdentificationParameter; a value that matches any
        // entry is dropped from identification.
        string excludedIMEINos = "";
        string excludedMacAddresses = "";
        string excludedSerialNos = "";
        
        // The config value lists parameter names separated by semicolons. When the key is absent,
        // the given default of IMEI and serial number applies.
        string identificationParamsFromConfig = await _context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentIdentification_Params, "IMEINo;SerialNo");
        
        AndroidAgentIdentificationParams allIdentificationParams = new AndroidAgentIdentificationParams();
        
        if (ValidateIdentificationParameter(identificationData.IMEINo, excludedIMEINos))
        {
            allIdentificationParams.IMEINo = identificationData.IMEINo;
        }
        if (ValidateIdentificationParameter(identificationData.MacAddress, excludedMacAddresses))
        {
            allIdentificationParams.MacAddress = identificationData.MacAddress;
        }
        if (ValidateIdentificationParameter(identificationData.DeviceSerialNo, excludedSerialNos))
        {
            allIdentificationParams.SerialNo = identificationData.DeviceSerialNo;
        }
        
        // For example, with config IMEINo;SerialNo and a device reporting only a MAC address, the
        // config-based set is empty, so the fallback below uses the MAC address instead.
        AndroidAgentIdentificationParams configDefinedParams = GetIdentificationParamsByConfig(allIdentificationParams, identificationParamsFromConfig);
        
        // If no defined param, get first not null or empty from all params.
        if (!configDefinedParams.AnyNotNullOrEmpty())
        {
            var firstDefinedParam = allIdentificationParams.GetFirstNotNullOrEmptyParameter();
            configDefinedParams.SetParam(firstDefinedParam.Key, firstDefinedParam.Value);
        }
        
        return configDefinedParams;
    }

    /// <summary>
    /// Both sides are lowered before comparing, so with an exclusion list of 000;ABC the value abc
    /// is rejected. An empty or null value is rejected before the list is read.
    /// </summary>
    private bool ValidateIdentificationParameter(string? value, string excludedList)
    {
        return !string.IsNullOrEmpty(value) && excludedList.Split(";").All(x => x.ToLower() != value.ToLower());
    }
    
    /// <summary>
    /// Tokens must match exactly and case-sensitively. A config of IMEINo; SerialNo leaves the
    /// token " SerialNo" with a leading space, which matches nothing, and lowercase names are
    /// ignored as well.
    /// </summary>
    private AndroidAgentIdentificationParams GetIdentificationParamsByConfig(AndroidAgentIdentificationParams allParams, string configIdentificationParams)
    {
        AndroidAgentIdentificationParams configDefinedParams = new AndroidAgentIdentificationParams();
        
        if (configIdentificationParams.Split(';').Contains("IMEINo"))
        {
            configDefinedParams.IMEINo = allParams.IMEINo;
        }
        if (configIdentificationParams.Split(';').Contains("MacAddress"))
        {
            configDefinedParams.MacAddress = allParams.MacAddress;
        }
        if (configIdentificationParams.Split(';').Contains("SerialNo"))
        {
            configDefinedParams.SerialNo = allParams.SerialNo;
        }

        return configDefinedParams;
    }
}
