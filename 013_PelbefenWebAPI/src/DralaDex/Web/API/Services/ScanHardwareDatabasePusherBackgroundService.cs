/*
 * Runs the hardware export work of ScanHardwareDatabasePusherService as a hosted background worker
 * registered under the ScanHardwareDatabasePusher worker type. Starting launches the service's
 * DoWork with the start token and this instance, without awaiting it; stopping hands back that
 * same running task, so host shutdown waits for the work to end.
 */
using DralaDex.DataAccess.Core.Helpers;
using Microsoft.Extensions.Logging;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Web.API.Services;
using System.Runtime;
using System.Text.Json;

namespace DralaDex.Web.API.Services
{
    /// <summary>
    /// <see cref="HostedService"/> derivative to schedule scan hardware database exports to the external DB.
    /// </summary>
    public class ScanHardwareDatabasePusherBackgroundService : HostedService
    {
        readonly ScanHardwareDatabasePusherService _service;
        private Task? _runningService;
        public ScanHardwareDatabasePusherBackgroundService(ScanHardwareDatabasePusherService service, IBackgroundWorkerSignaler workManager, ILogger<ScanHardwareDatabasePusherBackgroundService> logger) : base(WorkerType.ScanHardwareDatabasePusher, workManager, "Scan Hardware Database Pusher", logger)
        {
            _service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            _runningService = _service.DoWork(cancellationToken, this);
            // Returning at once keeps host startup from blocking while the export work keeps
            // running.
            return Task.CompletedTask;
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            return _runningService!;
        }
    }
}
