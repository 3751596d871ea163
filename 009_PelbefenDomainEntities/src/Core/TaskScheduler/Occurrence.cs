namespace Pelbefen.Domain.Entities.Core.TaskScheduler;

/// <summary>
/// One time at which a task scheduler definition fires.
/// </summary>
public class Occurrence
{
    public Occurrence(DateTime date)
    {
        Date = date;
    }

    public DateTime Date { get; }
}
