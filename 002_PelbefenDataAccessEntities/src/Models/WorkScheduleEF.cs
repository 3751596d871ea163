/*
 * Entity for one scheduled run of a worker on a web host. It gets its Guid Id through
 * IIdentifiable rather than the shared entity base. It records the scheduled, start and finish
 * times, a status with an optional message, and a closed flag. The start and finish times stay
 * null until they are set.
 */
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities.Others;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class WorkScheduleEF : IIdentifiable<Guid>
    {
        public Guid Id { get; set; }
        public bool Closed { get; set; }
        public Guid WebhostId { get; set; }
        public Guid WorkerId { get; set; }
        public WorkerType WorkerType { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public DateTime ScheduledDate { get; set; }
        public DateTime? StartedDate { get; set; }
        public DateTime? FinishedDate { get; set; }
        public WorkScheduleStatus Status { get; set; }
        public string? StatusMessage { get; set; }
    }
}
