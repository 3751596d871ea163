/*
 * Hosts the scheduled rules invoker as a background worker of type ExecuteScheduledRules. Its work
 * loop starts unawaited with the base class's stopping token and this instance. The stored task is
 * what stop waits on after that token is cancelled.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services
{
    public class ExecuteScheduledRulesBackgroundService : HostedService
    {
        private readonly ExecuteScheduledRulesInvoker service;
        private Task runningService;

        public ExecuteScheduledRulesBackgroundService(ExecuteScheduledRulesInvoker service, IBackgroundWorkerSignaler workManager, ILogger<ExecuteScheduledRulesBackgroundService> logger)
            : base(WorkerType.ExecuteScheduledRules, workManager, "Execute Scheduled Rules", logger)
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
