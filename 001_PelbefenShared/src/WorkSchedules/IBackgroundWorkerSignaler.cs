/*
 * Defines how work is handed to background workers by WorkerType. Workers can await work with
 * optional cancellation, all work can be cancelled, and status can be reported with optional info
 * text.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.Shared.WorkSchedules
{
    public interface IBackgroundWorkerSignaler
    {
        void OutsourceWork(WorkerType workerType);
        Task WaitForWork(WorkerType workerType);
        Task WaitForWork(WorkerType workerType, CancellationToken cancellationToken);
        void CancellAllWork();
        Task ReportWorkStatus(WorkerType workerType, WorkScheduleStatus status, string info = null);
    }
}
