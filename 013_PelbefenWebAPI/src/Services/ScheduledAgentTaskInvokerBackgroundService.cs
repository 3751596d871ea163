/*
 * Runs ScheduledAgentTaskInvoker as the ScheduledAgentTaskInvoker background worker, passing
 * itself as the host the invoker reports to. Start launches the invoker's loop without waiting for
 * it, and stop hands back that same task.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

/// <summary>
/// Hosted service wrapper for <see cref="ScheduledAgentTaskInvoker"/>.
/// </summary>
public class ScheduledAgentTaskInvokerBackgroundService : HostedService
{
    private readonly ScheduledAgentTaskInvoker service;
    private Task? runningService;

    public ScheduledAgentTaskInvokerBackgroundService(
        ScheduledAgentTaskInvoker service,
        IBackgroundWorkerSignaler workManager,
        ILogger<ScheduledAgentTaskInvokerBackgroundService> logger)
        : base(Shared.WorkSchedules.WorkerType.ScheduledAgentTaskInvoker, workManager, "Scheduled Agent Task Invoker", logger)
    {
        this.service = service;
    }

    /// <inheritdoc />
    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        // Keeping the task lets OnStopAsync return it later; start itself finishes immediately.
        runningService = service.DoWorkAsync(cancellationToken, this);
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override Task OnStopAsync(CancellationToken cancellationToken)
    {
        // Stop completes only once the loop launched at start has finished.
        return runningService!;
    }
}
