/*
 * Wraps TaskSchedulerService as the TaskScheduler background worker. Start launches DoWorkAsync
 * with the token and this host and returns immediately, while stop returns that running task so
 * shutdown waits for it.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

/// <summary>
/// Background service for processing queued tasks.
/// </summary>
public class TaskSchedulerBackgroundService : HostedService
{
    private readonly TaskSchedulerService service;
    private Task? runningService;

    public TaskSchedulerBackgroundService(
        TaskSchedulerService service,
        IBackgroundWorkerSignaler workManager,
        ILogger<TaskSchedulerBackgroundService> logger)
        : base(Shared.WorkSchedules.WorkerType.TaskScheduler, workManager, "Task Scheduler", logger)
    {
        this.service = service;
    }

    /// <inheritdoc />
    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        // The service's task is kept rather than awaited, so startup is not held up by the
        // long-running work.
        runningService = service.DoWorkAsync(cancellationToken, this);
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override Task OnStopAsync(CancellationToken cancellationToken)
    {
        // Completes when the DoWorkAsync task launched at start completes.
        return runningService!;
    }
}
