/*
 * Wraps IssueUserAccessCalculationService.CalculateFullAccess as a background worker of type
 * IssueUserAccessCalculation: the task started in OnStartAsync with the stop token and this
 * instance is kept unawaited, and OnStopAsync awaits it so a stop finishes only when the
 * calculation returns.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

public class IssueUserAccessCalculationBackgroundService : HostedService
{
    private readonly IssueUserAccessCalculationService service;
    private Task? runningService;

    public IssueUserAccessCalculationBackgroundService(
        IssueUserAccessCalculationService service,
        IBackgroundWorkerSignaler workManager,
        ILogger<IssueUserAccessCalculationBackgroundService> logger)
        : base(WorkerType.IssueUserAccessCalculation, workManager, "Issue user access calculation", logger)
    {
        this.service = service;
    }

    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        runningService = service.CalculateFullAccess(cancellationToken, this);
        return Task.CompletedTask;
    }

    protected override async Task OnStopAsync(CancellationToken cancellationToken)
    {
        // OnStartAsync must have run first; otherwise the task is null and awaiting it throws.
        await runningService!;
    }
}
