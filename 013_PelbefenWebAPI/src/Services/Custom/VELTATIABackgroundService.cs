using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Core.Services.Custom;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services.Custom;

/// <summary>
/// Background service that hosts the VELTATIA service.
/// </summary>
public class VELTATIABackgroundService : HostedService
{
    private readonly VELTATIAService _service;
    private Task? _runningService;

    /// <summary>
    /// Initializes a new instance of the <see cref="VELTATIABackgroundService"/> class.
    /// </summary>
    /// <param name="service">The VELTATIA service.</param>
    /// <param name="workManager">The background worker signaler.</param>
    /// <param name="logger">The logger instance.</param>
    public VELTATIABackgroundService(
        VELTATIAService service,
        IBackgroundWorkerSignaler workManager,
        ILogger<VELTATIABackgroundService> logger)
        : base(Shared.WorkSchedules.WorkerType.VELTATIA, workManager, "VELTATIA Service", logger)
    {
        _service = service;
    }

    /// <inheritdoc />
    protected override Task OnStartAsync(CancellationToken cancellationToken)
    {
        // This calls the service's OnStartAsync rather than a DoWork method. The returned task is
        // kept so that stopping can await it.
        _runningService = _service.OnStartAsync(cancellationToken, this);
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override Task OnStopAsync(CancellationToken cancellationToken)
    {
        // Relies on OnStartAsync having run. Stop waits until the service's returned task
        // completes.
        return _runningService!;
    }
}
