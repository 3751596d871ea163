/*
 * Copies agents, their hardware, software and user-account scans, and network hosts from a remote
 * Pelbefen instance into the local database. DoActionAsync logs in with the configured
 * credentials, builds one authenticated WebApiClient, and runs the agent pass and then the
 * network-host pass. Each pass is wrapped in Try, so a failure is logged and its pending changes
 * are discarded before the next pass runs. The agent pass maps remote agent types to local ones by
 * SystemCode, upserts agents, then upserts scans only for the agents it kept, and saves all of it
 * with one CommitAsync. AddToQueueAsync instead stores the parameters as JSON in a scheduled queue
 * entry.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.CMDB.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions
{
    public class PelbefenSynchronizeDataAction : CIAction, IRuleAction
    {
        /// <summary>
        /// Defaults to true, so callers see this action as one that can be deferred through
        /// AddToQueueAsync.
        /// </summary>
        public bool IsQueuable { get; set; } = true;
        private readonly PelbefenSynchronizeDataActionParams _params;
        private readonly IServiceProvider _serviceProvider;
        private readonly IHttpClientFactory _clientFactory;
        private readonly IMapper _mapper;
        private readonly ILogger<PelbefenSynchronizeDataAction> _logger;

        /// <summary>
        /// GetService returns null for an unregistered service, and the null-forgiving operators
        /// only silence warnings. A missing IHttpClientFactory, IMapper or logger therefore shows
        /// up later as a NullReferenceException, not here.
        /// </summary>
        public PelbefenSynchronizeDataAction(PelbefenSynchronizeDataActionParams @params, DAOContext context, IServiceProvider serviceProvider, Guid actionId, Guid? ruleId, Guid? workflowNodeId) : base(Guid.Empty, context, actionId, ruleId, workflowNodeId)
        {
            _params = @params;
            _serviceProvider = serviceProvider;
            _clientFactory = serviceProvider.GetService<IHttpClientFactory>()!;
            _mapper = serviceProvider.GetService<IMapper>()!;
            _logger = serviceProvider.GetService<ILogger<PelbefenSynchronizeDataAction>>()!;
        }


        public async Task AddToQueueAsync()
        {
            // ActionId.Value throws if ActionId is null. First() throws if the repository returns
            // no definition for that id.
            var result = await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ActionId.Value);
            var data = result.Data.First();

            // Copies the code, name, module and retry flag from the stored action definition, so
            // the queue entry can be run later without reloading the definition.
            var ruleActionQueue = new RuleActionQueue
            {
                Id = Guid.NewGuid(),
                RuleDefinitionId = RuleId,
                RuleActionDefinitionId = ActionId,
                WorkflowNodeId = WorkflowNodeId,
                ActionCode = data.ActionCode,
                Name = data.Name,
                Module = data.Module,
                Status = (int)ActionExecutionStatusEnum.Scheduled,
                RepeatInErrorCase = data.RepeatInErrorCase,
                CreatedDate = DateTime.UtcNow,
            };

            // The parameters are serialized as they are at this moment, since DecryptPassword is
            // only called in DoActionAsync.
            ruleActionQueue.Parameters = Newtonsoft.Json.JsonConvert.SerializeObject(_params);
            await context.RuleActionQueueRepository.AddAsync(ruleActionQueue);
            await context.CommitAsync();
        }
        /// <summary>
        /// Login is not wrapped in Try, so an authentication failure escapes this method and
        /// neither pass runs. Failures inside either pass are caught and logged by Try instead.
        /// </summary>
        public async Task DoActionAsync()
        {
            // Must run before the login call below, which reads the credential fields from
            // _params.
            _params.DecryptPassword();
            var authService = new AuthServiceAction(_clientFactory, _params.DisableSSL);
            var authResponseDto = await authService.SendPelbefenAsync(_params.PelbefenInstanceUrl, new PelbefenLoginActionRequestDto(_params.DralaDexId, _params.Username, _params.EncryptedPassword));

            // The token and base address are set once on this client, and every typed client
            // created in the passes wraps it, so all of them share the session.
            var baseClient = new WebApiClient(_clientFactory, _serviceProvider, _mapper, disableSsl: _params.DisableSSL);
            baseClient.SetAuthenticationToken(authResponseDto.AuthenticationToken);
            baseClient.SetBaseAddress(_params.PelbefenInstanceUrl);


            // The two checks are independent. If DataSource names both members, agents are
            // synchronized first and network hosts second, each with its own CommitAsync.
            if (_params.DataSource.Contains(PelbefenSynchronizeDataSource.Agents.ToString()))
            {
                await Try(() => SynchronizeAgents(baseClient), "Failed to synchronize agents");
            }
            if (_params.DataSource.Contains(PelbefenSynchronizeDataSource.NetworkHosts.ToString()))
            {
                await Try(() => SynchronizeNetworkHosts(baseClient), "Failed to synchronize NetworkHosts");
            }
        }

        private async Task SynchronizeAgents(WebApiClient baseClient)
        {
            LogDbg("Synchronizing Agents...");
            var client = new AgentClient(baseClient);
            var data = await client.GetAllAsync();

            LogDbg($"Found {data.Count} records to synchronize");

            // Returning here also skips the agent-type lookup, so an empty remote list makes no
            // further remote calls.
            if (data.Count == 0)
                return;

            var agentTypeIdMap = await GetAgentTypeIdMap(baseClient);
            var synchronizedAgentIds = new List<Guid>();

            foreach (var item in data)
            {
                // Agents whose remote type has no local type with the same SystemCode are not
                // written, and their scans are never fetched.
                if (!agentTypeIdMap.TryGetValue(item.AgentTypeId, out var localAgentTypeId))
                {
                    LogDbg($"Skipping '{item.Id}' - agent type '{item.AgentTypeId}' has no local equivalent");
                    continue;
                }

                LogDbg($"Synchronizing '{item.Id}' ...");
                // The reference ids copied from the remote agent are cleared below because they
                // point at remote rows. For an agent already stored locally, they are then
                // restored from the local row.
                var dao = _mapper.Map<Agent>(item);
                dao.AgentTypeId = localAgentTypeId;
                dao.AgentType = null;
                dao.ArchivingById = null!;
                dao.AssetId = null!;
                dao.OrganizationalStructureId = null!;
                dao.LastScanSoftwareId = null!;
                dao.LastScanFileId = null!;
                dao.LastScanHardwareId = null!;
                dao.LastScanMobileDeviceHardwareSIMId = null!;
                dao.LastMobileDeviceLocationId = null!;
                dao.MobileDeviceConnectivityId = null!;
                dao.LastMobileDeviceBatteryStateId = null!;
                dao.UsedById = null!;
                dao.LastLoggedPersonId = null!;
                dao.DomainControllerId = null!;
                dao.ArchivingById = null!;
                dao.LiquidatedById = null!;
                dao.RemovedById = null!;
                dao.ConfigurationGroupId = null!;

                // Three outcomes: a visible local agent is edited, keeping its local references.
                // An id unknown even with query filters ignored is added. An id that exists only
                // when filters are ignored is skipped and left out of synchronizedAgentIds.
                if (await context.AgentRepository.Exists(item.Id))
                {
                    //avoid changing references
                    var localEntity = (await context.AgentRepository.GetAsync(item.Id)).Data.First();
                    dao.AssetId = localEntity.AssetId;
                    dao.OrganizationalStructureId = localEntity.OrganizationalStructureId;
                    dao.UsedById = localEntity.UsedById;
                    dao.LastLoggedPersonId = localEntity.LastLoggedPersonId;
                    dao.DomainControllerId = localEntity.DomainControllerId;
                    dao.ConfigurationGroupId = localEntity.ConfigurationGroupId;
                    dao.ArchivingById = localEntity.ArchivingById;
                    dao.LiquidatedById = localEntity.LiquidatedById;
                    dao.RemovedById = localEntity.RemovedById;
                    dao.LastScanSoftwareId = localEntity.LastScanSoftwareId;
                    dao.LastScanFileId = localEntity.LastScanFileId;
                    dao.LastScanHardwareId = localEntity.LastScanHardwareId;
                    dao.LastScanMobileDeviceHardwareSIMId = localEntity.LastScanMobileDeviceHardwareSIMId;
                    dao.LastMobileDeviceLocationId = localEntity.LastMobileDeviceLocationId;
                    dao.MobileDeviceConnectivityId = localEntity.MobileDeviceConnectivityId;
                    dao.LastMobileDeviceBatteryStateId = localEntity.LastMobileDeviceBatteryStateId;

                    await context.AgentRepository.EditAsync(dao);
                }
                else if (!await context.AgentRepository.ExistsWithIgnoreQueryFilters(item.Id))
                {
                    await context.AgentRepository.AddAsync(dao);
                }
                else
                {
                    continue; //this entity already exists but it was removed locally
                }

                // Only agents that were edited or added reach this list, so the scan passes below
                // touch no other agents.
                synchronizedAgentIds.Add(item.Id);
            }

            // The scan passes only stage changes. The single CommitAsync below writes agents and
            // scans together. If any scan call throws, Try clears the tracker and none of this
            // pass is saved.
            await SynchronizeScanHardware(baseClient, synchronizedAgentIds);
            await SynchronizeScanSoftware(baseClient, synchronizedAgentIds);
            await SynchronizeScanWindowsUserAccount(baseClient, synchronizedAgentIds);

            // CommitAsync's result is used as the record count. Zero produces no info log.
            var count = await context.CommitAsync();
            if (count > 0)
            {
                LogInfo($"Synchronized {count} records");
            }
        }

        /// <summary>
        /// Builds a remote-to-local agent type id map by joining on SystemCode. Example: remote
        /// type R with SystemCode 5 and local type L with SystemCode 5 give the entry R → L. Remote
        /// types with no SystemCode, or with a code that no local type has, are left out.
        /// </summary>
        private async Task<Dictionary<Guid, Guid>> GetAgentTypeIdMap(WebApiClient baseClient)
        {
            var agentTypeClient = new AgentTypeClient(baseClient);
            var remoteAgentTypes = await agentTypeClient.GetAllAsync();

            var localAgentTypes = await context.AgentTypeRepository.GetAllAsync();
            // DistinctBy keeps the first local type for each SystemCode, so duplicate codes
            // locally cannot make ToDictionary throw.
            var localAgentTypeIds = localAgentTypes.Data
                .Where(x => x.SystemCode.HasValue)
                .DistinctBy(x => x.SystemCode!.Value)
                .ToDictionary(x => x.SystemCode!.Value, x => x.Id);

            return remoteAgentTypes
                .Where(x => x.SystemCode.HasValue && localAgentTypeIds.ContainsKey(x.SystemCode.Value))
                .ToDictionary(x => x.Id, x => localAgentTypeIds[x.SystemCode!.Value]);
        }

        /// <summary>
        /// For each agent, fetches its hardware scans, upserts each scan row, then fetches and
        /// upserts nine child collections per scan by calling the remote API with the scan id. Each
        /// child collection costs one request per scan.
        /// </summary>
        public async Task SynchronizeScanHardware(WebApiClient baseClient, IEnumerable<Guid> agentIds)
        {
            LogDbg("Synchronizing ScanHardware...");
            var client = new ScanHardwareClient(baseClient);
            foreach (var agentId in agentIds)
            {
                var data = await client.GetAllForAgentAsync(agentId);
                var items=_mapper.Map<List<ScanHardware>>(data);
                foreach (var scanHardware in items)
                {
                    LogDbg($"Synchronizing scanHardware {scanHardware.Id} for agent {agentId}...");
                    // Every copied row is stamped with this instance's DralaDexId, so it
                    // belongs to the local tenant whatever value the remote data had.
                    scanHardware.DralaDexId = context.DralaDexId;
                    // The network host link is cleared and the agent link set to the local agent
                    // id, so the scan is attached to the agent the caller passed in.
                    scanHardware.NetworkHostId = null;
                    scanHardware.AgentId = agentId;
                    scanHardware.Agent = null;

                    // The row handed to the repository is the ShallowCopy, taken before the child
                    // lists are filled in on scanHardware. Each child list is then stored through
                    // its own repository by SyncCollection.
                    var copy = scanHardware.ShallowCopy();
                    if (await context.ScanHardware.Exists(scanHardware.Id))
                    {
                        await context.ScanHardware.EditAsync(copy);
                    }
                    else
                    {
                        await context.ScanHardware.AddAsync(copy);
                    }

                    //Processors
                    LogDbg("Synchronizing Processors...");
                    // Child rows keep whatever ids and foreign keys the mapper produced from the
                    // remote DTOs. Only DralaDexId is overwritten by SyncCollection.
                    scanHardware.Processors = await Load<ScanWindowsProcessorDto, ScanWindowsProcessor>(
                        () => new ScanWindowsProcessorClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsProcessorRepository, scanHardware.Processors);

                    //OPERATINGSYSTEM
                    LogDbg("Synchronizing OperatingSystems...");
                    scanHardware.OperatingSystems = await Load<ScanWindowsOperatingSystemDto, ScanWindowsOperatingSystem>(
                        () => new ScanWindowsOperatingSystemClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsOperatingSystemRepository, scanHardware.OperatingSystems);

                    //PhysicalMemory  
                    LogDbg("Synchronizing PhysicalMemory...");
                    scanHardware.PhysicalMemory = await Load<ScanWindowsPhysicalMemoryDto, ScanWindowsPhysicalMemory>(
                        () => new ScanWindowsPhysicalMemoryClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsPhysicalMemoryRepository, scanHardware.PhysicalMemory);

                    //Bios            
                    LogDbg("Synchronizing Bios...");
                    scanHardware.Bios = await Load<ScanWindowsBiosDto, ScanWindowsBios>(
                        () => new ScanWindowsBiosClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsBiosRepository, scanHardware.Bios);

                    //DiskDrive
                    LogDbg("Synchronizing DiskDrives...");
                    scanHardware.DiskDrives = await Load<ScanWindowsDiskDriveDto, ScanWindowsDiskDrive>(
                        () => new ScanWindowsDiskDriveClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsDiskDriveRepository, scanHardware.DiskDrives);

                    //Motherboard
                    LogDbg("Synchronizing Motherboards...");
                    scanHardware.Motherboard = await Load<ScanWindowsMotherboardDto, ScanWindowsMotherboard>(
                        () => new ScanWindowsMotherboardClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsMotherboardRepository, scanHardware.Motherboard);

                    //NetworkAdapter
                    LogDbg("Synchronizing NetworkAdapters...");
                    scanHardware.NetworkAdapters = await Load<ScanWindowsNetworkAdapterDto, ScanWindowsNetworkAdapter>(
                        () => new ScanWindowsNetworkAdapterClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsNetworkAdapterRepository, scanHardware.NetworkAdapters);

                    //VideoController
                    LogDbg("Synchronizing VideoControllers...");
                    scanHardware.VideoControllers = await Load<ScanWindowsVideoControllerDto, ScanWindowsVideoController>(
                        () => new ScanWindowsVideoControllerClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsVideoControllerRepository, scanHardware.VideoControllers);

                    //Monitor
                    LogDbg("Synchronizing Monitors...");
                    scanHardware.Monitors = await Load<ScanWindowsMonitorDto, ScanWindowsMonitor>(
                        () => new ScanWindowsMonitorClient(baseClient).GetByScanId(scanHardware.Id));
                    await SyncCollection(context.ScanWindowsMonitorRepository, scanHardware.Monitors);

                    LogDbg($"OK - Synchronized ScanHardware {scanHardware.Id} for {agentId}");
                }
            }
            LogDbg("Synchronizing ScanHardware finished");
        }

        /// <summary>
        /// UniqueArp rows are fetched and upserted once, before the per-agent loop, so ScanArp rows
        /// added later can refer to them within the same commit.
        /// </summary>
        private async Task SynchronizeScanSoftware(WebApiClient baseClient, IEnumerable<Guid> agentIds)
        {
            LogDbg("Synchronizing ScanSoftware...");
            //static data
            var uniqueARPs = await Load<UniqueArpDto, UniqueArp>(
                () => new ScanSoftwareClient(baseClient).GetUniqueArps());
            await SyncCollection(context.UniqueArpRepository, uniqueARPs);

            var client = new ScanSoftwareClient(baseClient);
            foreach (var agentId in agentIds)
            {
                var data = await client.GetAllForAgentAsync(agentId);
                var items = _mapper.Map<List<ScanSoftware>>(data);
                // Each software scan is tied to the local agent id and stamped with the local
                // DralaDexId before its Exists check. Its ScanArp rows are loaded by the scan id
                // right after.
                foreach (ScanSoftware dao in items)
                {
                    dao.DralaDexId = context.DralaDexId;
                    dao.AgentId = agentId;
                    dao.Agent = null;

                    if (await context.ScanSoftware.Exists(dao.Id))
                    {
                        await context.ScanSoftware.EditAsync(dao);
                    }
                    else
                    {
                        await context.ScanSoftware.AddAsync(dao);
                    }

                    //ScanARP  
                    List<ScanArp> ScanARPs = await Load<ScanArpDto, ScanArp>(
                        () => new ScanARPClient(baseClient).GetByScanId(dao.Id));
                    // Links each ScanArp row to its parent scan by id and clears the navigation
                    // properties, so only the foreign key values are written.
                    foreach (ScanArp scanArp in ScanARPs)
                    {
                        scanArp.ScanSoftwareId = dao.Id;
                        scanArp.ScanSoftware = null;
                        scanArp.UniqueARP = null;
                    }
                    // Rows whose UniqueARPId is Guid.Empty are not saved.
                    await SyncCollection(context.ScanARP, ScanARPs.Where(x=> !x.UniqueARPId.Equals(Guid.Empty)));
                }
            }
            LogDbg("Synchronizing ScanSoftware finished");
        }
        /// <summary>
        /// Uses GetLastOfAgentAsync, one call per agent, and upserts the mapped rows with only the
        /// ScanWindows navigation cleared.
        /// </summary>
        private async Task SynchronizeScanWindowsUserAccount(WebApiClient baseClient, IEnumerable<Guid> agentIds)
        {
            LogDbg("Synchronizing ScanWindowsUserAccount...");

            var client = new ScanWindowsUserAccountClient(baseClient);
            foreach (var agentId in agentIds)
            {
                var data = await client.GetLastOfAgentAsync(agentId);
                var items = _mapper.Map<List<ScanWindowsUserAccount>>(data);
                foreach (ScanWindowsUserAccount dao in items)
                {
                    dao.ScanWindows = null;
                    if (await context.ScanWindowsUserAccountRepository.Exists(dao.Id))
                    {
                        await context.ScanWindowsUserAccountRepository.EditAsync(dao);
                    }
                    else
                    {
                        await context.ScanWindowsUserAccountRepository.AddAsync(dao);
                    }
                }
            }
            LogDbg("Synchronizing ScanWindowsUserAccount finished");
        }
        /// <summary>
        /// Upserts every remote network host with no filtering. It commits on its own, so it does
        /// not depend on the agent pass having succeeded.
        /// </summary>
        private async Task SynchronizeNetworkHosts(WebApiClient baseClient)
        {
            LogDbg("Synchronizing NetworkHosts...");
            var client = new NetworkDiscoveryClient(baseClient);
            var data = await client.GetAllAsync();

            LogDbg($"Found {data.Count} records to synchronize");
            foreach (var item in data)
            {
                LogDbg($"Synchronizing '{item.Id}' ...");
                var dao = _mapper.Map<NetworkHost>(item);
                dao.DralaDexId = context.DralaDexId;
                // Interfaces are cleared, so only the host rows themselves are written here.
                dao.NetworkInterfaces = null;

                if (await context.NetworkHosts.Exists(item.Id))
                {
                    await context.NetworkHosts.EditAsync(dao);
                }
                else
                {
                    await context.NetworkHosts.AddAsync(dao);
                }
            }

            var count = await context.CommitAsync();
            if (count > 0)
            {
                LogInfo($"Synchronized {count} records");
            }
        }

        /// <summary>
        /// Generic upsert-and-commit for any DTO list. TDto has no constraint, so the id is read by
        /// reflection.
        /// </summary>
        private async Task BaseSynchronize<TDto, TDestination>(List<TDto> data, Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<TDestination> repository)
            where TDestination : BaseModel
        {
            foreach (var item in data)
            {
                // Throws if TDto has no public Id property or its value is null or not a Guid. The
                // null-forgiving operators turn a missing property into a NullReferenceException.
                var id = (Guid)typeof(TDto).GetProperty("Id")!.GetValue(item)!;
                LogDbg($"Synchronizing '{id}' ...");

                var dao = _mapper.Map<TDestination>(item);
                dao.DralaDexId = context.DralaDexId;

                if (await repository.Exists(id))
                {
                    await repository.EditAsync(dao);
                }
                else
                {
                    await repository.AddAsync(dao);
                }
            }

            // Commits immediately, unlike SyncCollection, which leaves the commit to its caller.
            var count = await context.CommitAsync();
            if (count > 0)
            {
                LogInfo($"Synchronized {count} records");
            }
        }

        /// <summary>
        /// Stamps each entity with the local DralaDexId and stages an edit or an add depending on
        /// Exists. A null collection is ignored. Nothing is committed here.
        /// </summary>
        private async Task SyncCollection<TEntity>(Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<TEntity> repository, IEnumerable<TEntity> items)
            where TEntity : BaseModel
        {
            if (items == null) return;
            foreach (var item in items)
            {
                item.DralaDexId = context.DralaDexId;
                if (await repository.Exists(item.Id))
                    await repository.EditAsync(item);
                else
                    await repository.AddAsync(item);
            }
        }

        private void LogInfo(string message) => _logger.LogInformation($"[PelbefenSynchronizeDataAction] {message}");
        private void LogDbg(string message) => _logger.LogDebug($"[PelbefenSynchronizeDataAction] {message}");
        private void LogErr(string message, Exception ex) => _logger.LogError(ex, $"[PelbefenSynchronizeDataAction] {message}");

        /// <summary>
        /// Logs the exception with the given message and returns false instead of rethrowing.
        /// </summary>
        private async Task<bool> Try(Func<Task> action, string msg)
        {
            try
            {
                await action();
                return true;
            }
            catch (Exception ex)
            {
                LogErr(msg, ex);
                // Discards changes staged by the failed pass, so a later CommitAsync, such as the
                // network-host one, does not save half of an agent synchronization.
                context.ClearChangeTracker();
                return false;
            }
        }


        /// <summary>
        /// Awaits the remote fetch and maps the whole DTO list to entities in one call.
        /// </summary>
        private async Task<List<TEntity>> Load<TDto, TEntity>(Func<Task<List<TDto>>> fetch)
            => _mapper.Map<List<TEntity>>(await fetch());
    }
}
