/*
 * Wraps PersonAbsentMarkingService.DoWorkAsync as a background worker: the task started in
 * OnStartAsync with the stop token and this instance is kept unawaited and returned by
 * OnStopAsync, so a stop completes when that work ends.
 */
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services
{
    public class PersonAbsentMarkingBackgroundService : HostedService
    {
        private readonly PersonAbsentMarkingService service;
        private Task? runningService;

        public PersonAbsentMarkingBackgroundService(PersonAbsentMarkingService service, IBackgroundWorkerSignaler workManager, ILogger<PersonAbsentMarkingBackgroundService> logger) : base(WorkerType.PersonAbsentMarking, workManager, "Person Absent Marking", logger)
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
