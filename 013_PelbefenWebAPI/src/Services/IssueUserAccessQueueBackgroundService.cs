/*
 * Runs IssueUserAccessCalculationService.CalculateQueue as its own worker of type
 * IssueUserAccessCheckQueue, separate from the worker that calls CalculateFullAccess on the same
 * service type; OnStartAsync launches it without awaiting and OnStopAsync awaits the stored task.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

public class IssueUserAccessQueueBackgroundService : HostedService
{
    private readonly IssueUserAccessCalculationService service;
    private Task? runningService;

    public IssueUserAccessQueueBackgroundService(
        IssueUserAccessCalculationService service,
        IBackgroundWorkerSignaler workManager,
        ILogger<IssueUserAccessCalculationBackgroundService> logger)
        : base(WorkerType.IssueUserAccessCheckQueue, workManager, "Issue user access queue", logger)
    {
        this.service = service;
    }

    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        runningService = service.CalculateQueue(cancellationToken, this);
        return Task.CompletedTask;
    }

    protected override async Task OnStopAsync(CancellationToken cancellationToken)
    {
        // Relies on OnStartAsync having set the task before a stop.
        await runningService!;
    }
}
