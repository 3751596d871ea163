/*
 * Runs two long-lived background loops for a hosted service. One rebuilds issue access for agents
 * and recently logged-in users, and the other drains the pending issue-access queue. Each pass
 * waits for the host to signal work and reads the full horizon list through a system context. It
 * then opens a separate English-language context per horizon and calls IssueUserAccessService only
 * where that horizon's UseNewIssueUserAccessLevel setting is "1". The host is told Success,
 * Cancelled or Failed after each pass; cancellation ends the loop, while any other error is logged
 * and the loop waits for the next signal.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using DralaDex = Pelbefen.Domain.Entities.DralaDex;

public class IssueUserAccessCalculationService
{
    private readonly DAOContextFactory contextFactory;
    private readonly IMapper mapper;
    private readonly ILogger<IssueUserAccessCalculationService> logger;

    public IssueUserAccessCalculationService(DAOContextFactory contextFactory, IMapper mapper, ILogger<IssueUserAccessCalculationService> logger)
    {
        this.contextFactory = contextFactory;
        this.logger = logger;
        this.mapper = mapper;
    }

    /// <summary>
    /// Cancellation is checked only between passes, and the token is not passed to WaitForWork or
    /// to the per-horizon work, so a running pass ends early only if something inside throws
    /// OperationCanceledException.
    /// </summary>
    public async Task CalculateFullAccess(CancellationToken cancellationToken, IHorizonHostedService host)
    {
        logger.LogInformation("IssueUserAccessCalculationService - Full Access -  service started");
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                await host.WaitForWork();
                List<DralaDex> horizons;
                // The horizon list is read into memory before the system context is disposed, so
                // the loop below does not depend on that context.
                using (var systemContext = contextFactory.CreateContextForSystem())
                {
                    horizons = (await systemContext.DralaDexRepository.GetAllAsync()).Data;
                }
                foreach (var horizon in horizons)
                {
                    using (var context = contextFactory.CreateContextForHorizon(horizon.Id, LanguageCode.EN_US))
                    {
                        // A missing setting falls back to "0", so horizons without the key are
                        // skipped.
                        var configurationValue = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0");
                        if (configurationValue == "1")
                        {
                            // Non-agents count only if they logged in within the seven days before
                            // this pass started; all agents are included regardless of login time.
                            await new IssueUserAccessService(context,logger).ComputeFullAccess(DateTime.Now.AddDays(-7));
                        }
                    }
                }

                await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Success);
            }
            catch (OperationCanceledException)
            {
                await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception ex)
            {
                // The try wraps the whole horizon loop, so an error in one horizon ends the pass
                // for the remaining horizons until the next signalled pass.
                logger.LogError(ex, "IssueUserAccessCalculationService - Full Access -  error");
                host.LastError = ex.ToString();
                await host.TryReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Failed, ex.ToString());
            }
        }

        logger.LogInformation("IssueUserAccessCalculationService - Full Access -  stopped");
    }
    
    
    public async Task CalculateQueue(CancellationToken cancellationToken, IHorizonHostedService host)
    {
        logger.LogInformation("IssueUserAccessCalculationService - Queue - service started");
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                await host.WaitForWork();
                List<DralaDex> horizons;
                using (var systemContext = contextFactory.CreateContextForSystem())
                {
                    horizons = (await systemContext.DralaDexRepository.GetAllAsync()).Data;
                }
                foreach (var horizon in horizons)
                {
                    using (var context = contextFactory.CreateContextForHorizon(horizon.Id, LanguageCode.EN_US))
                    {
                        var configurationValue = await context.Configuration.GetValueByKey(ConfigurationKey.UseNewIssueUserAccessLevel, "0");
                        if (configurationValue == "1")
                        {
                            // ComputeQueue handles failures per queue entry itself, so mostly
                            // errors outside a single entry, such as reading configuration or the
                            // pending list, reach the catch below.
                            await new IssueUserAccessService(context,logger).ComputeQueue();
                        }
                    }
                }

                await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Success);
            }
            catch (OperationCanceledException)
            {
                await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "IssueUserAccessCalculationService - Queue - error");
                host.LastError = ex.ToString();
                await host.TryReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Failed, ex.ToString());
            }
        }

        logger.LogInformation("IssueUserAccessCalculationService - Queue - stopped");
    }
}
