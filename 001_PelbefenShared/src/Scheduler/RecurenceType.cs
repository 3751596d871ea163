/*
 * Lists how a schedule repeats, numbered 0 to 5 in declaration order.
 */
namespace Pelbefen.Shared.Scheduler
{
    public enum RecurenceType
    {
        Daily, 
        Workdays, 
        Weekly,
        MonthlyAtDays,
        MonthlyAtOrdinal,
        Minutely
    }
}
