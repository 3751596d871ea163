/*
 * Hosts the data source synchronization service as a background worker of type
 * DataSourceSynchronization. Start launches Synchronize with the stopping token and this instance
 * and keeps the task. Stop awaits that task once the base class has cancelled the token.
 */
using Pelbefen.BusinessLogic.CMDB.Services;
using Pelbefen.Shared.WorkSchedules;

namespace Pelbefen.Web.API.Services
{
    public class DataSourceSynchronizationBackgroundService : HostedService
    {
        private readonly DataSourceSynchronizationService service;
        private Task runningService;

        public DataSourceSynchronizationBackgroundService(DataSourceSynchronizationService service, IBackgroundWorkerSignaler workManager, ILogger<DataSourceSynchronizationBackgroundService> logger)
            : base(WorkerType.DataSourceSynchronization, workManager, "DataSource Synchronization", logger)
        {
            this.service = service;
        }

        protected override Task OnStartAsync(CancellationToken cancellationToken)
        {
            // The task is not awaited, so the base StartAsync can mark the worker Running right
            // away.
            runningService = service.Synchronize(cancellationToken, this);
            return Task.CompletedTask;
        }

        protected override async Task OnStopAsync(CancellationToken cancellationToken)
        {
            await runningService;
        }
    }
}
