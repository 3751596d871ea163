using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Scheduler;

namespace Pelbefen.Domain.Entities.Core.TaskScheduler;

/// <summary>
/// How a task scheduler definition repeats. DaysOfWeek holds Dates.Recurring.Day flags and
/// OrdinalIndex a Dates.Recurring.Ordinal value.
/// </summary>
public class RecurenceOptions : BaseModel
{
    public RecurenceType? RecurenceType { get; set; }
    public int Interval { get; set; }
    public int DaysOfWeek { get; set; }
    public int OrdinalIndex { get; set; }
    public DaysOfTheMonth DaysOfMonth { get; set; }
    public int MonthIndex { get; set; }
}
