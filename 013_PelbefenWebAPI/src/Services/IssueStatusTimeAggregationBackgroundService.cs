/*
 * Wraps IssueStatusTimeAggregationService.Aggregate as a background worker: OnStartAsync launches
 * it with the stop token and this instance without awaiting it, and OnStopAsync awaits the stored
 * task so a stop completes only once the aggregation returns.
 */
using System.Threading;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

public class IssueStatusTimeAggregationBackgroundService : HostedService
{
    private readonly IssueStatusTimeAggregationService service;
    private Task? runningService;

    public IssueStatusTimeAggregationBackgroundService(
        IssueStatusTimeAggregationService service,
        IBackgroundWorkerSignaler workManager,
        ILogger<IssueStatusTimeAggregationBackgroundService> logger)
        : base(WorkerType.IssueStatusAggregateTime, workManager, "Issue status time aggregation", logger)
    {
        this.service = service;
    }

    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        runningService = service.Aggregate(cancellationToken, this);
        return Task.CompletedTask;
    }

    protected override async Task OnStopAsync(CancellationToken cancellationToken)
    {
        // The null-forgiving operator assumes OnStartAsync has already run and set the task.
        await runningService!;
    }
}
