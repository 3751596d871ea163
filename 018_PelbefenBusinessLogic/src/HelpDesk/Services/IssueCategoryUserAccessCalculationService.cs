/*
 * Runs two long-lived background loops that recompute issue-category access for every horizon
 * whose UseNewIssueCategoryUserAccessLevel setting equals "1". Each pass waits for the host to
 * signal work and loads the horizon list through a system context. It then opens a separate
 * context per horizon and hands it to a new IssueCategoryUserAccessService. CalculateFullAccess
 * recomputes all agents directly and queues non-agents, while CalculateQueue processes whatever
 * the queue holds. Each pass reports its outcome to the host as Success, Cancelled or Failed.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using DralaDex = Pelbefen.Domain.Entities.DralaDex;

public class IssueCategoryUserAccessCalculationService
{
    private readonly DAOContextFactory contextFactory;
    private readonly IMapper mapper;
    private readonly ILogger<IssueCategoryUserAccessCalculationService> logger;

    public IssueCategoryUserAccessCalculationService(DAOContextFactory contextFactory, IMapper mapper, ILogger<IssueCategoryUserAccessCalculationService> logger)
    {
        this.contextFactory = contextFactory;
        this.mapper = mapper;
        this.logger = logger;
    }

    //Computes acccess levels for all persons of the horizonts where it is enabled.
    public async Task CalculateFullAccess(CancellationToken cancellationToken, IHorizonHostedService host)
    {
        logger.LogInformation("IssueCategoryUserAccessCalculationService - Full Access -  service started");

        // The token is only checked between passes, so a pass already running goes to its end
        // unless a callee throws OperationCanceledException.
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                //wait for work to be ready
                await host.WaitForWork();

                //compute all
                List<DralaDex> horizons = null;
                // The system context is disposed before the loop starts, which works because the
                // horizons are already held in a List.
                using (var systemContext = contextFactory.CreateContextForSystem())
                {
                    horizons = (await systemContext.DralaDexRepository.GetAllAsync()).Data;
                }
                //for each compute access levels
                foreach(var horizon in horizons)
                {
                    // Each horizon context is disposed at the end of its own iteration, so no
                    // context is shared between horizons.
                    using var context = contextFactory.CreateContextForHorizon(horizon.Id);
                    var service = new IssueCategoryUserAccessService(context, logger);
                    // A missing key falls back to "0", so a horizon without the setting counts as
                    // inactive.
                    var isActive = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0") == "1";
                    if (isActive)
                    {
                        await service.ComputeFullAgentAccess();
                        // Agents were just recomputed directly. Non-agents are only queued, using
                        // a cutoff one month before the local current time, and the queue loop
                        // computes them later.
                        await service.AddNonAgentsLoggedInSinceToQueue(DateTime.Now.AddMonths(-1));
                    }
                    // Cleanup also runs for inactive horizons, so finished entries are still
                    // purged after the flag is switched off.
                    await service.RemoveFinishedQueueItems();
                }

                // Success is reported only when every horizon finished. An exception in one
                // horizon skips the remaining horizons for this pass.
                await host.ReportWorkStatus(WorkScheduleStatus.Success);

            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the loop for good instead of waiting for the next work signal.
                await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"IssueCategoryUserAccessCalculationService - Full Access -  error");
                host.LastError = ex.ToString();
                // Other errors are stored on the host and the loop goes on, so the next work
                // signal starts a fresh pass over all horizons.
                await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
            }
        }

        logger.LogInformation("IssueCategoryUserAccessCalculationService - Full Access -  stopped");
    }

    //Computes acccess levels for persons in queue
    public async Task CalculateQueue(CancellationToken cancellationToken, IHorizonHostedService host)
    {
        logger.LogInformation("IssueCategoryUserAccessCalculationService - Queue - service started");

        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                //wait for work to be ready
                await host.WaitForWork();

                //compute all
                List<DralaDex> horizons = null;
                using (var systemContext = contextFactory.CreateContextForSystem())
                {
                    horizons = (await systemContext.DralaDexRepository.GetAllAsync()).Data;
                }
                foreach (var horizon in horizons)
                {
                    using var context = contextFactory.CreateContextForHorizon(horizon.Id);

                    var isActive = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueCategoryUserAccessLevel, "0") == "1";
                    // Unlike the full pass, this loop never removes finished queue items; only
                    // CalculateFullAccess does that cleanup.
                    if (isActive)
                    {
                        var service = new IssueCategoryUserAccessService(context, logger);
                        await service.ComputeQueue();
                    }
                }

                await host.ReportWorkStatus(WorkScheduleStatus.Success);

            }
            catch (OperationCanceledException)
            {
                await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"IssueCategoryUserAccessCalculationService - Queue - error");
                host.LastError = ex.ToString();
                await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
            }
        }

        logger.LogInformation("IssueCategoryUserAccessCalculationService - Queue - stopped");
    }
}
