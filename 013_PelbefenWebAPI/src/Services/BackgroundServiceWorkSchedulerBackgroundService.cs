/*
 * Hosts the work scheduler service as a background worker of type WorkScheduler. Its work loop
 * starts without being awaited. On stop, the service is first asked to stop all work, and then the
 * loop is awaited.
 */
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services
{
    public class BackgroundServiceWorkSchedulerBackgroundService : HostedService
    {
        private Task runningService;
        private BackgroundServiceWorkSchedulerService service;

        public BackgroundServiceWorkSchedulerBackgroundService(BackgroundServiceWorkSchedulerService service, IBackgroundWorkerSignaler workManager, ILogger<BackgroundServiceWorkSchedulerBackgroundService> logger)
            : base(WorkerType.WorkScheduler, workManager, "Work scheduler", logger)
        {
            this.service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            runningService = service.DoWork(cancellationToken);
            return Task.CompletedTask;
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            // This runs after the base class has already cancelled the stopping token and before
            // the loop task is awaited.
            service.StopAllWork();
            return runningService;
        }
    }
}
