/*
 * Lists work schedule states, Planned through Cancelled, numbered 0 to 5.
 */
namespace Pelbefen.Shared.WorkSchedules
{
    public enum WorkScheduleStatus
    {
        Planned, InProgress, Success, Failed, Stalled, Cancelled
    }
}
