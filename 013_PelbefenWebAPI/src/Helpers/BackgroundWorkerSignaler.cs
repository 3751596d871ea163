/*
 * Coordinates background workers through named signals keyed by worker type. OutsourceWork sets
 * the signal that a worker awaits in WaitForWork, and CancellAllWork cancels every signal at once.
 * ReportWorkStatus separately records a worker's status in its stored work schedule, but only when
 * that schedule is assigned to this web host.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.WorkSchedules;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities.Signals;

namespace Pelbefen.Web.API.Helpers
{

    public class BackgroundWorkerSignaler : IBackgroundWorkerSignaler
    {
        private readonly DAOContextFactory contextFactory;

        /// <summary>
        /// Created per instance, so only callers sharing the same signaler instance see each
        /// other's signals.
        /// </summary>
        private readonly NamedSignalManager namedSignalManager = new();

        public BackgroundWorkerSignaler(DAOContextFactory contextFactory, IBackgroundServiceOptions backgroundServiceOptions)
        {
            this.contextFactory = contextFactory;
        }

        public void OutsourceWork(WorkerType workerType)
        {
            this.namedSignalManager.Set(workerType);
        }

        public async Task WaitForWork(WorkerType workerType)
        {
            // Passes CancellationToken.None, so the caller cannot cancel this wait.
            await this.WaitForWork(workerType, CancellationToken.None);
        }

        public async Task WaitForWork(WorkerType workerType, CancellationToken cancellationToken)
        {
            await this.namedSignalManager.WaitAsync(workerType, cancellationToken);
        }

        public void CancellAllWork()
        {
            this.namedSignalManager.CancelAll();
        }

        public async Task ReportWorkStatus(WorkerType workerType, WorkScheduleStatus status, string? info = null)
        {
            using SystemDAOContext context = this.contextFactory.CreateContextForSystem();

            List<WorkSchedule> workSchedules = await context.WorkScheduleRepository.GetByWorkerTypeAsNoTracking(workerType);

            // Only the first schedule for the worker type is considered.
            WorkSchedule? workSchedule = workSchedules.FirstOrDefault();

            // The host check stops one web host from overwriting the status of a schedule assigned
            // to another. When no schedule exists, nothing is written.
            if (workSchedule != null && workSchedule.WebhostId == Program.Options.WebhostId)
            {
                workSchedule.SetStatus(status, info);
                await context.WorkScheduleRepository.EditStatusAsync(workSchedule);
            }
        }
    }
}
