/*
 * Hosts the HTTP request action queue executer as a background worker of type
 * HttpRequestActionQueue. OnStartAsync starts its work loop without awaiting it and keeps the
 * task. OnStopAsync returns that task, so the base StopAsync can await it after cancelling the
 * stopping token.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services
{
    public class HttpRequestActionQueueBackgroundService : HostedService
    {
        private readonly HttpRequestActionQueueExecuter _service;
        private Task _runningService;

        public HttpRequestActionQueueBackgroundService(HttpRequestActionQueueExecuter service, IBackgroundWorkerSignaler workManager, ILogger<HttpRequestActionQueueBackgroundService> logger)
            : base(WorkerType.HttpRequestActionQueue, workManager, "Http Request Action Queue Executer", logger)
        {
            _service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            _runningService = _service.DoWorkAsync(cancellationToken, this);
            return Task.CompletedTask;
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            return _runningService;
        }
    }
}
