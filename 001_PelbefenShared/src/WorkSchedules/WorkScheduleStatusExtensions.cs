
/*
 * Maps a work schedule status to a hosted-service state and tells whether a status is final.
 */
namespace Pelbefen.Shared.WorkSchedules;

public static class WorkScheduleStatusExtensions
{
    public static HostedServiceState ToHostedServiceState(this WorkScheduleStatus status)
    {
        // There is no default arm, so an unlisted value throws SwitchExpressionException; Success
        // maps to Running, not NotRunning.
        return status switch
        {
            WorkScheduleStatus.Planned => HostedServiceState.Running,
            WorkScheduleStatus.InProgress => HostedServiceState.Running,
            WorkScheduleStatus.Success => HostedServiceState.Running,
            WorkScheduleStatus.Failed => HostedServiceState.Crashed,
            WorkScheduleStatus.Stalled => HostedServiceState.Crashed,
            WorkScheduleStatus.Cancelled => HostedServiceState.NotRunning
        };
    }

    public static bool IsEndingStatus(this WorkScheduleStatus status)
    {
        // Planned, InProgress and any unlisted value return false.
        return status is WorkScheduleStatus.Success or
            WorkScheduleStatus.Failed or
            WorkScheduleStatus.Stalled or
            WorkScheduleStatus.Cancelled;
    }
}
