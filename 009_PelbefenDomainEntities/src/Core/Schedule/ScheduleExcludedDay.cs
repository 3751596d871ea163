using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Core.Schedule;

/// <summary>
/// A date on which a schedule has no working time (a holiday).
/// </summary>
public class ScheduleExcludedDay : BaseModel
{
    public Guid ScheduleDefinitionId { get; set; }
    public DateTime Date { get; set; }
}
