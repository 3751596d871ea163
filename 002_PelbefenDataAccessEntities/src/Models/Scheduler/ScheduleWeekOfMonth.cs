/*
 * The only named value, None, is 0, the default of any field of this type.
 */
namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

public enum ScheduleWeekOfMonth
{
    None = 0
}
