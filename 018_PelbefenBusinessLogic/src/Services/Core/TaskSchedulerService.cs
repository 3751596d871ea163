/*
 * Runs a polling scheduler that turns schedule definitions into timed synchronization and
 * network-scan jobs for every horizon and then runs the jobs that are due. Each pass of
 * DoWorkAsync waits for the host, reloads the horizon list on every tenth pass, and calls
 * ScheduleTasksForHorizon for each horizon. That method expands enabled definitions through
 * GetScheduledTasksForHorizon into an in-memory queue, and ExecuteElapsedTasks then dispatches and
 * removes the queued tasks whose time has passed. The queue, the set of scheduled horizons and a
 * stored high-water mark per horizon are the shared state, and DoWorkAsync must run first because
 * it creates the queue.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.CMDB.Services;
using Pelbefen.BusinessLogic.CMDB.Services.NetworkScanner;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.Core
{
using DralaDex = Pelbefen.Domain.Entities.DralaDex;
    public class TaskSchedulerService
    {
        private readonly DAOContextFactory contextFactory;
        
        private readonly ICallingUserService userService;
        private readonly IMapper mapper;
        private readonly Microsoft.Extensions.Logging.ILogger<TaskSchedulerService> logger;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// In-memory queue of pending tasks for all horizons. It is not persisted, and it stays
        /// null until DoWorkAsync assigns it, so the private methods depend on that call having
        /// happened.
        /// </summary>
        private List<ScheduledTask> scheduledTasks;
        /// <summary>
        /// Horizons that have finished at least one scheduling pass in this run, so the stored mark
        /// is pulled back to startup only on a horizon's first pass.
        /// </summary>
        private readonly HashSet<Guid> scheduledHorizons = new HashSet<Guid>();

        private readonly TimeSpan executionInterval = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Local time taken when the service is constructed. It is used when a horizon has no
        /// stored mark, and as the ceiling for a stored mark on the horizon's first pass.
        /// </summary>
        private readonly DateTime initialScheduledTime = DateTime.Now;

        public TaskSchedulerService
                (
                    DAOContextFactory contextFactory,
                    IMapper mapper,
                    Microsoft.Extensions.Logging.ILogger<TaskSchedulerService> logger,
                    IServiceProvider serviceProvider
                )
        {
            this.contextFactory = contextFactory;
            this.mapper = mapper;
            this.logger = logger;
            this.userService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Loops until cancellation is requested. An OperationCanceledException reports Cancelled
        /// and returns at once, while any other exception is logged, reported as Failed, and the
        /// loop goes on to the next pass.
        /// </summary>
        public async Task DoWorkAsync(CancellationToken cancellationToken, Shared.IHorizonHostedService host)
        {
            // Each call starts with an empty queue, so tasks queued by an earlier call are
            // dropped.
            scheduledTasks = new List<ScheduledTask>();

            logger.LogInformation("TaskSchedulerService service started");

            List<Domain.Entities.DralaDex> horizons = null;

            // Pass counter that is incremented after every pass, failed ones included, and that
            // decides when the horizon list is reloaded.
            long pass = 0;

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await host.WaitForWork();
                    // The list is reloaded on passes 0, 10, 20 and so on. The passes in between
                    // reuse the cached list, so a horizon added in the meantime is picked up on
                    // the next reload.
                    if (pass % 10 == 0)
                    {
                        using (var context = contextFactory.CreateContextForSystem())
                            horizons = (await context.DralaDexRepository.GetAllAsync()).Data;
                    }
                    // Scheduling runs before execution so that occurrences already due when they
                    // are queued run in the same pass.
                    foreach (var horizon in horizons)
                    {
                        await ScheduleTasksForHorizon(horizon);
                    }
                    await ExecuteElapsedTasks();
                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException)
                {
                    await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    return;
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "TaskSchedulerService error");
                    // The state is marked NotRunning, yet the while loop still continues with the
                    // next pass.
                    host.SetState(HostedServiceState.NotRunning, ex.ToString());
                    await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
                }

                pass++;
            }

            logger.LogInformation("TaskSchedulerService stopped");
        }

        private async Task ExecuteElapsedTasks()
        {
            // ToList takes a snapshot, so removing entries from scheduledTasks inside the loop
            // does not change the sequence being enumerated.
            var currentTasks = scheduledTasks.Where(t => t.ScheduledTime <= DateTime.Now).ToList();

            foreach (var task in currentTasks)
            {
                // Each task gets its own context for the task's horizon, and that context is
                // disposed once the task finishes.
                using (var context = contextFactory.CreateContextForHorizon(task.DralaDexId))
                    try
                    {
                        // A task whose name matches no case does nothing, but it is still removed
                        // below.
                        switch (task.Name)
                        {
                            case "DirectoryServiceSynchronization":
                                {
                                    using (IServiceScope scope = serviceProvider.CreateScope())
                                    {
                                        // The LDAP factory comes from a child scope, and the scope
                                        // is disposed after the synchronization ends.
                                        var discoveryContextFactory = scope.ServiceProvider.GetService<LdapDiscoveryContextFactory>();
                                        DirectoryServiceSynchronizationService directoryServiceUsersSynchronizationService = new DirectoryServiceSynchronizationService(context, logger, serviceProvider, discoveryContextFactory);            
                                        // Parameters are read in the order they were queued: the
                                        // organization id first, then the directory
                                        // synchronization configuration id.
                                        await directoryServiceUsersSynchronizationService.SynchronizeOrganization(Guid.Parse(task.Parameters[0]), Guid.Parse(task.Parameters[1]));
                                        break;
                                    }
                                }
                            case "RedmineUsersSynchronization":
                                {
                                    RedmineUsersSynchronizationService redmineUsersSynchronizationService = new RedmineUsersSynchronizationService(context, logger, userService);
                                    await redmineUsersSynchronizationService.Synchronize();
                                    break;
                                }

                            case "DataSourceSynchronization":
                                {
                                    // Parameters[0] holds the data source configuration id that
                                    // was queued by GetScheduledTasksForHorizon.
                                    var sync = (await context.DataSourceSynchronizationConfigRepository.GetAsync(Guid.Parse(task.Parameters[0]))).Data.FirstOrDefault();
                                    await DataSourceSynchronize(sync, context, logger);
                                    break;
                                }

                            case "NetworkScanSynchronization":
                                {
                                    var sync = (await context.NetworkScanConfigurations.GetAsync(Guid.Parse(task.Parameters[0]))).Data.FirstOrDefault();
                                    // The networks in the configuration are scanned one after
                                    // another, each by its own NetworkScanService.
                                    foreach (var network in sync.NetworksToScan)
                                    {
                                        NetworkScanService networkScanService = new NetworkScanService(network.Id.Value, context, mapper, serviceProvider);
                                        await networkScanService.TryScan();
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is caught for each task, so one failure does not stop the
                        // remaining due tasks.
                        logger.Log(LogLevel.Error, ex, "Task scheduling exception (" + task.Name + ")");
                    }

                // The task is removed whether it succeeded or failed, so a failed occurrence is
                // not retried.
                scheduledTasks.Remove(task);
            }
        }
        /// <summary>
        /// Queues the occurrences that fall after the horizon's stored mark and up to one hour
        /// ahead, then moves that mark forward so later passes do not queue the same occurrences
        /// again.
        /// </summary>
        private async Task ScheduleTasksForHorizon(DralaDex horizon)
        {
            using (var context = contextFactory.CreateContextForHorizon(horizon.Id))
            {
                var newTasks = new List<ScheduledTask>();

                // The stored high-water mark is per horizon; within one run of the service it only
                // moves forward, because it is replaced only by a later occurrence time. On the
                // first pass for a horizon a mark later than startup is pulled back to startup,
                // since occurrences queued only in memory by an earlier run were not kept.
                DateTime maxScheduledTime = await context.LooseData.GetDateTimeByKeyAsync(LooseDataOwner.TaskScheduler, "TaskScheduler.MaxScheduledTime") ?? initialScheduledTime;
                if (!scheduledHorizons.Contains(horizon.Id) && maxScheduledTime > initialScheduledTime)
                    maxScheduledTime = initialScheduledTime;
                // The window starts one tick after the mark, so an occurrence at the mark itself,
                // queued on an earlier pass, is not at the window's start. For example, a mark of
                // 10:00 and a current time of 10:30 give a window from 10:00 plus one tick to
                // 11:30.
                TimePeriod period = new TimePeriod(maxScheduledTime.AddTicks(1), DateTime.Now.AddHours(1));

                await foreach (var st in GetScheduledTasksForHorizon(period, horizon))
                {
                    if (st.ScheduledTime > maxScheduledTime)
                        maxScheduledTime = st.ScheduledTime;
                    newTasks.Add(st);
                }

                // The mark is written and committed only when something new was queued. With no
                // occurrences, the stored value stays as it was.
                if (newTasks.Count > 0)
                {
                    await context.LooseData.SetDateTimeByKeyAsync(LooseDataOwner.TaskScheduler, "TaskScheduler.MaxScheduledTime", maxScheduledTime);
                    await context.CommitAsync();
                }

                // New tasks join the queue only after the mark has been committed.
                scheduledTasks.AddRange(newTasks);
                scheduledHorizons.Add(horizon.Id);
            }
        }

        /// <summary>
        /// Yields tasks lazily in three groups: directory synchronizations (each followed by a
        /// Redmine task when that is enabled), then data source synchronizations, then network
        /// scans. The context opened here stays open until enumeration ends.
        /// </summary>
        private async IAsyncEnumerable<ScheduledTask> GetScheduledTasksForHorizon(TimePeriod period, DralaDex horizon)
        {
            using (var context = contextFactory.CreateContextForHorizon(horizon.Id))
            {
                ScheduledTask? scheduledTask = default;

                // Only enabled definitions are loaded, so a configuration that points to a
                // disabled definition is skipped in the same way as one whose definition is
                // missing.
                var allSchedulerDefinitions = (await context.TaskSchedulerDefinition.GetAllEnabledAsync()).Data;
                var allSyncConfig = (await context.DirectoryServiceSynchronizationConfiguration.GetAllWithSchedulerAsync()).Data;
                // Redmine synchronization counts as enabled only when the stored configuration
                // value equals "1".
                var isRedmineEnabled = await context.Configuration.GetValueByKey(ConfigurationKey.IsRedmineUsersSynchronizationOn) == "1";

                foreach (var sync in allSyncConfig)
                {
                    // Configurations are linked to definitions through TaskSchedulerDefinitionId.
                    // When no match is found, a warning is logged and the configuration is
                    // skipped.
                    var scheduller = allSchedulerDefinitions.FirstOrDefault(s => s.Id == sync.TaskSchedulerDefinitionId);
                    if (scheduller == null)
                    {
                        logger?.LogWarning("Scheduller not found for service sync config: " + (sync?.Name ?? "???"));
                        continue;
                    }

                    foreach (var occurence in scheduller.GetOccurences(period))
                    {
                        // The parameter order must match the reads in ExecuteElapsedTasks: the
                        // organization id first, then the configuration id.
                        scheduledTask = new ScheduledTask("DirectoryServiceSynchronization", occurence.Date, sync.OrganizationId.ToString(), sync.Id.ToString()) { DralaDexId = context.DralaDexId };
                        yield return scheduledTask;

                        // A Redmine task is added for every directory occurrence. If two directory
                        // configurations both occur at 02:00, two Redmine tasks are queued for
                        // that time.
                        if (isRedmineEnabled)
                        {
                            scheduledTask = new ScheduledTask("RedmineUsersSynchronization", occurence.Date) { DralaDexId = context.DralaDexId };
                            yield return scheduledTask;
                        }
                    }
                }

                var allDataSourceCofigs = (await context.DataSourceSynchronizationConfigRepository.GetAllScheduled()).Data;

                foreach (var sync in allDataSourceCofigs)
                {
                    var scheduller = allSchedulerDefinitions.FirstOrDefault(s => s.Id == sync.TaskSchedulerDefinitionId);
                    if (scheduller == null)
                    {
                        logger?.LogWarning("Scheduler not found for data source sync config: " + (sync?.Name ?? "???"));
                        continue;
                    }

                    foreach (var occurence in scheduller.GetOccurences(period))
                    {
                        // The only parameter is the data source configuration id, which
                        // ExecuteElapsedTasks looks up again when the task runs.
                        scheduledTask = new ScheduledTask("DataSourceSynchronization", occurence.Date, sync.Id.ToString()) { DralaDexId = context.DralaDexId };
                        yield return scheduledTask;
                    }
                }

                var allNetworks = (await context.NetworkScanConfigurations.GetAllScheduled()).Data;

                foreach (var sync in allNetworks)
                {
                    var scheduller = allSchedulerDefinitions.FirstOrDefault(s => s.Id == sync.TaskSchedulerDefinitionId);
                    // Unlike the two groups above, a network configuration without a matching
                    // definition is skipped with no warning.
                    if (scheduller == null)
                        continue;

                    foreach (var occurence in scheduller.GetOccurences(period))
                    {
                        scheduledTask = new ScheduledTask("NetworkScanSynchronization", occurence.Date, sync.Id.ToString()) { DralaDexId = context.DralaDexId };
                        yield return scheduledTask;
                    }
                }
            }
        }

        /// <summary>
        /// Picks a synchronization service by comparing the integer SourceType with DataSourceType
        /// values. A type that matches none of the branches does nothing, and only the Kaseya and
        /// Microsoft Intune services also receive the mapper.
        /// </summary>
        private async Task DataSourceSynchronize(DataSourceSynchronizationConfig c, Pelbefen.DataAccess.Core.Context.DAOContext context, Microsoft.Extensions.Logging.ILogger logger)
        {
            if (c.SourceType == (int)DataSourceType.ActiveDirectory)
            {
                var svc = new DirectoryServiceDataSynchronizationService(context, c, logger);
                await svc.Synchronize();
            }
            else if (c.SourceType == (int)DataSourceType.Agent)
            {
                var svc = new AgentDataSynchronizationService(context, c, logger);
                await svc.Synchronize();
            }
            else if (c.SourceType == (int)DataSourceType.Network)
            {
                var svc = new NetworkDataSynchronizationService(context, c, logger);
                await svc.Synchronize();
            }
            else if (c.SourceType == (int)DataSourceType.Database)
            {
                var svc = new DatabaseDataSynchronizationService(context, c, logger);
                await svc.Synchronize();
            }
            else if (c.SourceType == (int)DataSourceType.Virtualization)
            {
                var svc = new VirtualizationDataSynchronizationService(context, c, logger);
                await svc.Synchronize();
            }
            else if (c.SourceType == (int)DataSourceType.Kaseya)
            {
                var svc = new KaseyaDataSynchronizationService(context, c, logger, this.mapper);
                await svc.Synchronize();
            }
            else if (c.SourceType == (int)DataSourceType.MicrosoftIntune)
            {
                var svc = new MicrosoftIntuneDataSynchronizationService(context, c, logger, mapper);
                await svc.Synchronize();
            }
            else if (c.SourceType == (int)DataSourceType.DatabaseAgent)
            {
                var svc = new DatabaseAgentDataSynchronizationService(context, c, logger);
                await svc.Synchronize();
            }
        }
    }
}
