/*
 * Hosts ScanFileDatabasePusherService as a background worker of type ScanFileDatabasePusher:
 * starting hands the service the token and this host, and stopping waits for the work it started.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services;

/// <summary>
/// Hosted service wrapper for <see cref="ScanFileDatabasePusherService"/>.
/// </summary>
public class ScanFileDatabasePusherBackgroundService : HostedService
{
    private readonly ScanFileDatabasePusherService _service;
    private Task? _runningService;

    public ScanFileDatabasePusherBackgroundService(
        ScanFileDatabasePusherService service,
        IBackgroundWorkerSignaler workManager,
        ILogger<ScanFileDatabasePusherBackgroundService> logger)
        : base(Shared.WorkSchedules.WorkerType.ScanFileDatabasePusher, workManager, "Scan File Database Pusher", logger)
    {
        _service = service;
    }

    /// <inheritdoc />
    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        // The work task is stored, not awaited, so start returns at once while the service keeps
        // running.
        _runningService = _service.DoWork(cancellationToken, this);
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override Task OnStopAsync(CancellationToken cancellationToken)
    {
        // The returned task completes only when the DoWork task started in OnStartAsync completes.
        return _runningService!;
    }
}
