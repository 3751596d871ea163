using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

/// <summary>
/// Background service that processes the workflow condition check queue.
/// </summary>
public class WorkflowConditionCheckQueueBackgroundService : HostedService
{
    private readonly WorkflowConditionCheckQueueService _service;
    private Task? _runningService;

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkflowConditionCheckQueueBackgroundService"/> class.
    /// </summary>
    /// <param name="service">The workflow condition check queue service.</param>
    /// <param name="workManager">The background worker signaler.</param>
    /// <param name="logger">The logger instance.</param>
    public WorkflowConditionCheckQueueBackgroundService(
        WorkflowConditionCheckQueueService service,
        IBackgroundWorkerSignaler workManager,
        ILogger<WorkflowConditionCheckQueueBackgroundService> logger)
        : base(Shared.WorkSchedules.WorkerType.WorkflowConditionCheckQueue, workManager, "Workflow Condition Check Queue Service", logger)
    {
        _service = service;
    }

    /// <summary>
    /// Called when the service is started.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        // The task is started, not awaited, so host startup is not held up by the queue loop. The
        // reference is kept for stopping.
        _runningService = _service.DoWorkAsync(cancellationToken, this);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Called when the service is stopped.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    protected override Task OnStopAsync(CancellationToken cancellationToken)
    {
        // Relies on OnStartAsync having run. Stopping waits for the queue loop to exit after
        // cancellation.
        return _runningService!;
    }
}
