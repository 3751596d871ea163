using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

/// <summary>
/// Background service that invokes rules with time-based conditions.
/// </summary>
public class ScheduledRulesInvokerBackgroundService : HostedService
{
    private readonly ScheduledRulesInvoker service;
    private Task? runningService;

    /// <summary>
    /// Initializes a new instance of the <see cref="ScheduledRulesInvokerBackgroundService"/> class.
    /// </summary>
    /// <param name="service">The scheduled rules invoker service.</param>
    /// <param name="workManager">The background worker signaler.</param>
    /// <param name="logger">The logger instance.</param>
    public ScheduledRulesInvokerBackgroundService(
        ScheduledRulesInvoker service,
        IBackgroundWorkerSignaler workManager,
        ILogger<ScheduledRulesInvokerBackgroundService> logger)
        : base(Shared.WorkSchedules.WorkerType.ScheduledRulesInvoker, workManager, "Scheduled Rules Invoker", logger)
    {
        this.service = service;
    }

    /// <summary>
    /// Called when the service is started.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        // The task is stored, not awaited, so OnStartAsync returns at once and the invoker keeps
        // running in the background.
        runningService = service.DoWorkAsync(cancellationToken, this);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Called when the service is stopped.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    protected override Task OnStopAsync(CancellationToken cancellationToken)
    {
        // Relies on OnStartAsync having run. Stop completes only when the invoker honours the
        // cancellation token and returns.
        return runningService!;
    }
}
