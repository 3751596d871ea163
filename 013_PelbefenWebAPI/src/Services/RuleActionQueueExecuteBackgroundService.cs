using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

/// <summary>
/// Background service that processes the rule action execution queue.
/// </summary>
public class RuleActionQueueExecuteBackgroundService : HostedService
{
    private readonly RuleActionQueueExecuter service;
    private Task? runningService;

    /// <summary>
    /// Initializes a new instance of the <see cref="RuleActionQueueExecuteBackgroundService"/> class.
    /// </summary>
    /// <param name="service">The rule action queue executer service.</param>
    /// <param name="workManager">The background worker signaler.</param>
    /// <param name="logger">The logger instance.</param>
    public RuleActionQueueExecuteBackgroundService(
        RuleActionQueueExecuter service,
        IBackgroundWorkerSignaler workManager,
        ILogger<RuleActionQueueExecuteBackgroundService> logger)
        : base(Shared.WorkSchedules.WorkerType.RuleActionQueueExecute, workManager, "Rule Action Queue Executer", logger)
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
        // The task is stored, not awaited, so OnStartAsync returns at once and the worker runs in
        // the background. Passing this hands the worker its host for status reporting.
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
        // The null-forgiving operator assumes OnStartAsync ran first. Stop then completes only
        // when the worker observes the cancellation token and exits.
        return runningService!;
    }
}
