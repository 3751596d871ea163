/*
 * Recurrence settings: an optional RecurenceType, an interval, integer fields for days of the
 * week, an ordinal index and a month index, and a DaysOfTheMonth value.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Scheduler;

namespace Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;

public class RecurenceOptionsDto
{
    public RecurenceType? RecurenceType { get; set; }
    public int Interval { get; set; }
    public int DaysOfWeek { get; set; }
    public int OrdinalIndex { get; set; }
    public DaysOfTheMonth DaysOfMonth { get; set; }
    public int MonthIndex { get; set; }
}
