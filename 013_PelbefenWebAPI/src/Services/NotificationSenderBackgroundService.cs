/*
 * Wraps NotificationSender.DoWorkAsync as a background worker of type NotificationSender:
 * OnStartAsync launches it with the stop token and this instance and keeps the task unawaited, and
 * OnStopAsync returns that task so shutdown waits for it to finish.
 */
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services
{
    public class NotificationSenderBackgroundService : HostedService
    {
        private readonly NotificationSender service;
        private Task? runningService;

        public NotificationSenderBackgroundService(NotificationSender service, IBackgroundWorkerSignaler workManager, ILogger<NotificationSenderBackgroundService> logger) : base(WorkerType.NotificationSender, workManager, "Notification Sender", logger)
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
