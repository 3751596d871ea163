/*
 * Task schedule with an enabled flag, optional start and expiration dates, a non-nullable
 * EventTime, and IsRecursive next to RecurenceOptions. Nothing in the class ties these two
 * together or orders the dates.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;

public class TaskSchedulerDefinitionDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }

    public bool IsEnabled { get; set; }

    public DateTime? StartDate { get; set; }
    public TimeSpan EventTime { get; set; }
    public DateTime? ExpirationDate { get; set; }


    public bool IsRecursive { get; set; }
    public RecurenceOptionsDto RecurenceOptions { get; set; }

}
