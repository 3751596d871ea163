/*
 * Lists the states an issue's SLA can be in, numbered 0 to 3 in declaration order.
 */
namespace Pelbefen.Shared.Helpdesk
{
    public enum IssueSLAStatus
    {
        InProgress,
        Paused,
        Cancelled,
        Completed,
    }
}
