/*
 * Wraps IssueSLAUpdater.DoWorkAsync as a background worker of type IssueSlaUpdater: OnStartAsync
 * launches it with the stop token and this instance without awaiting it, and OnStopAsync returns
 * the stored task so a stop waits for that work to end.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services
{
    public class IssueSlaUpdaterBackgroundService : HostedService
    {
        private readonly IssueSLAUpdater service;
        private Task? runningService;

        public IssueSlaUpdaterBackgroundService(IssueSLAUpdater service, IBackgroundWorkerSignaler workManager, ILogger<IssueSlaUpdaterBackgroundService> logger) : base(WorkerType.IssueSlaUpdater, workManager, "Issue Sla Updater", logger)
        {
            this.service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            runningService = service.DoWorkAsync(cancellationToken, this);
            return Task.CompletedTask;
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            return runningService;
        }
    }
}
