namespace Pelbefen.DataAccess.Entities.Models.TaskScheduler;

/// <summary>
/// Row of the TaskSchedulerDefinition table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class TaskSchedulerDefinitionEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public bool IsEnabled { get; set; }
    public DateTime? StartDate { get; set; }
    public TimeSpan EventTime { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public bool IsRecursive { get; set; }
    public RecurenceOptionsEF RecurenceOptions { get; set; }
}
