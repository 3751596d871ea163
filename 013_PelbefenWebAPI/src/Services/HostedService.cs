/*
 * Base class for the API's background workers. It wraps a derived class's start and stop hooks
 * with state tracking, logging and its own cancellation source. StartAsync creates the stopping
 * source and hands its token to OnStartAsync. StopAsync cancels that source, awaits OnStopAsync
 * and then discards it, so a later start gets a fresh one. WaitForWork and the status methods both
 * reach the signaler by this worker's WorkerType.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

public abstract class HostedService : IHostedService, IHorizonHostedService
{
    private CancellationTokenSource? stoppingCts;

    protected readonly ILogger logger;
    protected readonly WorkerType workerType;
    private readonly IBackgroundWorkerSignaler workManager;

    public WorkerType WorkerType => workerType;

    protected abstract Task OnStartAsync(CancellationToken cancellationToken);
    protected abstract Task OnStopAsync(CancellationToken cancellationToken);

    public HostedService(WorkerType workerType, IBackgroundWorkerSignaler workManager, string name, ILogger logger)
    {
        Name = name;
        this.logger = logger;
        this.workerType = workerType;
        this.workManager = workManager;
    }

    public string Name { get; }
    public HostedServiceState State { get; private set; }
    public string LastError { get; set; }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // An existing source is reused if StartAsync runs again without a stop in between. The
        // host's cancellationToken is not linked, so only StopAsync cancels the work.
        stoppingCts = stoppingCts is null ? new() : stoppingCts;
        SetState(HostedServiceState.Starting);
        logger.LogInformation("Service " + Name + " starting");

        try
        {
            await OnStartAsync(stoppingCts.Token);
            // If derived calls SetState(Running), we skip setting it via code.
            if (State == HostedServiceState.Starting)
                SetState(HostedServiceState.Running);
            logger.LogInformation("Service " + Name + " started");

        }
        catch (Exception ex)
        {
            // Startup failures are logged and recorded as Crashed but not rethrown, so a failing
            // worker does not fail host startup.
            logger.LogError(ex, "Service " + Name + " crashed during startup");
            SetState(HostedServiceState.Crashed, ex.ToString());
        }
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        SetState(HostedServiceState.Stopping);
        logger.LogInformation("Service " + Name + " stopping");

        try
        {
            // Cancelling first lets the running work see the token before OnStopAsync waits on it.
            stoppingCts?.Cancel();
            await OnStopAsync(cancellationToken);
            SetState(HostedServiceState.NotRunning);
            logger.LogInformation("Service " + Name + " stopped");
        }
        catch (OperationCanceledException)
        {
            SetState(HostedServiceState.NotRunning);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Service " + Name + " crashed during stopping");
            SetState(HostedServiceState.Crashed, ex.ToString());
        }

        stoppingCts = null;
    }

    public async Task WaitForWork()
    {
        CancellationToken cancellationToken = stoppingCts?.Token ?? CancellationToken.None;
        await workManager.WaitForWork(workerType, cancellationToken);
        // This is checked after the wait, so a wake-up during stopping ends as
        // OperationCanceledException instead of a Planned report. When there is no stopping
        // source, the wait uses CancellationToken.None.
        cancellationToken.ThrowIfCancellationRequested();
        await ReportWorkStatus(WorkScheduleStatus.Planned);
    }

    public async Task TryReportWorkStatus(WorkScheduleStatus status, string? info = null)
    {
        try
        {
            await ReportWorkStatus(status, info);
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "Could not report {WorkerType} status {Status}", workerType, status);
        }
    }

    public Task ReportWorkStatus(WorkScheduleStatus status, string? info = null)
    {
        return workManager.ReportWorkStatus(workerType, status, info);
    }

    public void SetState(HostedServiceState state, string? info = null)
    {
        try
        {
            State = state;
            // LastError is replaced only when info is given. For example, a crash leaves the short
            // time followed by the exception text, and later Running or NotRunning transitions
            // keep it.
            if (info != null)
                LastError = DateTime.Now.ToShortTimeString() + ": " + info + " ";
        }
        catch (Exception)
        {
        }
    }
}
