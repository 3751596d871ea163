/*
 * Runs a loop that waits for the host to signal work and then performs one synchronization pass
 * over all DralaDex records. Each pass reads the record list through a system context. It then
 * opens one context per record, keyed by its Id with EN_US. That context is shared by every
 * synchronizer built for that record's active configs. After a pass the host gets a Success
 * report. A cancellation exception reports Cancelled and ends the method, while any other
 * exception marks the host Crashed, reports Failed and lets the loop go on to wait for the next
 * signal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class DataSourceSynchronizationService
    {
        /// <summary>
        /// Creates both the system context and the per-record contexts, and each one is disposed at
        /// the end of its using block.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        /// <summary>
        /// Only the Kaseya and Microsoft Intune synchronizers receive the mapper.
        /// </summary>
        private readonly IMapper mapper;
        private readonly ILogger<DataSourceSynchronizationService> logger;

        public DataSourceSynchronizationService(DAOContextFactory contextFactory, IMapper mapper, ILogger<DataSourceSynchronizationService> logger)
        {
            this.contextFactory = contextFactory;
            this.mapper = mapper;
            this.logger = logger;
        }

        /// <summary>
        /// The token is checked only at the top of each loop pass, so a cancel requested mid-pass
        /// takes effect after that pass finishes unless an OperationCanceledException is thrown
        /// first.
        /// </summary>
        public async Task Synchronize(CancellationToken cancellationToken, Shared.IHorizonHostedService host)
        {
            logger.LogInformation("DataSourceSynchronizationService service started");

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Blocks until the host releases a unit of work, so one loop iteration is one
                    // scheduled pass.
                    await host.WaitForWork();

                    var horizons = new List<Domain.Entities.DralaDex>();
                    // The system context is disposed right after the list is read, before any
                    // per-record work starts.
                    using (var systemContext = contextFactory.CreateContextForSystem())
                    {
                        horizons = (await systemContext.DralaDexRepository.GetAllAsync()).Data;
                    }

                    foreach (var horizon in horizons)
                    {
                        // All synchronizers for one record write through this single context, so
                        // they share its unit of work until it is disposed.
                        using (var context = contextFactory.CreateContextForHorizon(horizon.Id, Shared.LanguageCode.EN_US))
                        {
                            // Only configs returned as active are considered, and an empty list
                            // makes the record a no-op.
                            var dataSourceSynchronizationConfigs = (await context.DataSourceSynchronizationConfigRepository.GetAllActive()).Data;

                            foreach (var item in dataSourceSynchronizationConfigs)
                            {
                                // Configs bound to a task scheduler definition are skipped here.
                                // Only those with a null TaskSchedulerDefinitionId run in this
                                // loop.
                                if (item.TaskSchedulerDefinitionId == null)
                                {
                                    // The stored SourceType is an int compared against the
                                    // DataSourceType enum. A value matching none of these branches
                                    // is passed over with no log entry.
                                    if (item.SourceType == (int)DataSourceType.ActiveDirectory)
                                    {
                                        logger.LogDebug("[DataSourceSynchronizationService] Started directory service data synchronization service.");
                                        // Each synchronizer is built fresh per config and awaited
                                        // before the next config starts, so configs run one after
                                        // another and never in parallel.
                                        DirectoryServiceDataSynchronizationService dataSynchronizationService = new DirectoryServiceDataSynchronizationService(context, item, logger);
                                        await dataSynchronizationService.Synchronize();
                                        logger.LogDebug("[DataSourceSynchronizationService] Completed directory service data synchronization service.");
                                    }
                                    else if (item.SourceType == (int)DataSourceType.Agent)
                                    {
                                        AgentDataSynchronizationService dataSynchronizationService = new AgentDataSynchronizationService(context, item, logger);
                                        await dataSynchronizationService.Synchronize();
                                    }
                                    else if (item.SourceType == (int)DataSourceType.Network)
                                    {
                                        NetworkDataSynchronizationService dataSynchronizationService = new NetworkDataSynchronizationService(context, item, logger);
                                        await dataSynchronizationService.Synchronize();
                                    }
                                    else if (item.SourceType == (int)DataSourceType.Database)
                                    {
                                        DatabaseDataSynchronizationService dataSynchronizationService = new DatabaseDataSynchronizationService(context, item, logger);
                                        await dataSynchronizationService.Synchronize();
                                    }
                                    else if (item.SourceType == (int)DataSourceType.SamsungKnox)
                                    {
                                        SamsungKnoxDataSynchronizationService dataSynchronizationService = new SamsungKnoxDataSynchronizationService(context, item, logger);
                                        await dataSynchronizationService.Synchronize();
                                    }
                                    else if (item.SourceType == (int)DataSourceType.Virtualization)
                                    {
                                        VirtualizationDataSynchronizationService dataSynchronizationService = new VirtualizationDataSynchronizationService(context, item, logger);
                                        await dataSynchronizationService.Synchronize();
                                    }
                                    else if (item.SourceType == (int)DataSourceType.Kaseya)
                                    {
                                        // Kaseya is passed the mapper as a fourth argument, unlike
                                        // most other source types.
                                        KaseyaDataSynchronizationService dataSynchronizationService = new KaseyaDataSynchronizationService(context, item, logger, mapper);
                                        await dataSynchronizationService.Synchronize();
                                    }
                                    else if (item.SourceType == (int)DataSourceType.MicrosoftIntune)
                                    {
                                        var dataSynchronizationService = new MicrosoftIntuneDataSynchronizationService(context, item, logger, mapper);
                                        await dataSynchronizationService.Synchronize();
                                    }
                                    else if (item.SourceType == (int)DataSourceType.DatabaseAgent)
                                    {
                                        DatabaseAgentDataSynchronizationService dataSynchronizationService = new DatabaseAgentDataSynchronizationService(context, item, logger);
                                        await dataSynchronizationService.Synchronize();
                                    }
                                    else if (item.SourceType == (int)DataSourceType.Proget)
                                    {
                                        ProgetDataSynchronizationService dataSynchronizationService = new ProgetDataSynchronizationService(context, item, logger);
                                        await dataSynchronizationService.Synchronize();
                                    }

                                }
                            }
                        }
                    }

                    // Reached only when every record and config finished without throwing.
                    await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException)
                {
                    // Normální zastavení
                    await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Cancelled);
                    // Returning here skips the final stopped log entry, which is written only when
                    // the loop exits through the token check.
                    return;
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "DataSourceSynchronizationService error");

                    // The full exception text goes both to the host state and to the Failed
                    // report. The loop is not exited, so the next WaitForWork starts a fresh pass
                    // over all records.
                    host.SetState(Shared.HostedServiceState.Crashed, ex.ToString());
                    await host.TryReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Failed, ex.ToString());
                }
            }

            // Logged only when the while condition sees the token cancelled.
            logger.LogInformation("DataSourceSynchronizationService stopped");
        }
    }
}
