/*
 * Runs as a hosted loop that walks every DralaDex on each pass and turns its due scheduled agent
 * task runs into per-agent queue entries. It reads the DralaDex rows once per pass through a
 * system context. It then opens a separate EN_US context for each DralaDex and lets Invoke do the
 * queueing inside it. Each pass ends by reporting Success, Cancelled or Failed to the host.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.BusinessLogic.Services.AgentsInventory;
using DralaDex = Pelbefen.Domain.Entities.DralaDex;

/// <summary>
/// Puts the scheduled runs that are due into the agents' task queue: one queue entry for the
/// task path per targeted agent, and the run becomes Queued. ScheduledAgentTaskInvoker makes the
/// runs from the task schedules; this service hands them to the agents.
/// </summary>
public class AgentTaskScheduledInvoker
{
    private readonly DAOContextFactory contextFactory;
    private readonly ILogger<AgentTaskScheduledInvoker> logger;

    public AgentTaskScheduledInvoker(DAOContextFactory contextFactory, ILogger<AgentTaskScheduledInvoker> logger)
    {
        this.contextFactory = contextFactory;
        this.logger = logger;
    }

    /// <summary>
    /// The token is checked only at the top of each pass, so a pass that has started runs to its
    /// end unless something inside it throws OperationCanceledException.
    /// </summary>
    public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
    {
        logger.LogInformation("AgentTaskScheduledInvoker service started");
        while (!token.IsCancellationRequested)
        {
            try
            {
                await host.WaitForWork();
                List<DralaDex> mhs;
                // The system context is disposed before the per-DralaDex contexts are opened, and
                // only the row list outlives it.
                using (SystemDAOContext context = contextFactory.CreateContextForSystem())
                    mhs = (await context.DralaDexRepository.GetAllAsync()).Data;
                foreach (var mh in mhs)
                {
                    using DAOContext context = contextFactory.CreateContextForHorizon(mh.Id, LanguageCode.EN_US);
                    await Invoke(context);
                }
                await host.ReportWorkStatus(WorkScheduleStatus.Success);
            }
            catch (OperationCanceledException)
            {
                // Cancellation leaves the method at once, so the closing "stopped" log line is
                // skipped on this path.
                await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "AgentTaskScheduledInvoker error");
                // The state is set to NotRunning, but the while loop keeps going and waits for the
                // next work signal.
                host.SetState(HostedServiceState.NotRunning, ex.ToString());
                await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
            }
        }
        logger.LogInformation("AgentTaskScheduledInvoker stopped");
    }

    private static async Task Invoke(DAOContext context)
    {
        // Picks the runs that are due at the current local time. Each run is committed on its own,
        // so a failure partway through leaves the earlier runs Queued and the later ones
        // untouched.
        var due = (await context.AgentTaskScheduledRepository.GetAllToExecute(DateTime.Now)).Data;
        foreach (var run in due)
        {
            var pathId = run.AgentTaskDefinition.AgentTaskPathId;
            // Adds one queue entry for each target agent of the run's definition. A definition
            // with no targets adds no entries, yet its run is still marked Queued.
            foreach (var agentId in await context.AgentTaskDefinitionTargetRepository.GetIdsForAgentTaskDefinition(run.AgentTaskDefinitionId))
                await context.AgentTaskQueueRepository.AddAsync(new AgentTaskQueue { Id = Guid.NewGuid(), AgentId = agentId, AgentTaskPathId = pathId, Status = AgentTaskQueueStatus.Queued, CreatedDate = DateTime.Now });
            run.Status = AgentTaskScheduledStatus.Queued;
            await context.AgentTaskScheduledRepository.EditAsync(run);
            // The queue entries and the run's new status are saved together.
            await context.CommitAsync();
        }
    }
}
