/*
 * Tracks one scheduled run of a worker on a web host, with its status, timing and an expiry check.
 * The constructor sets a new Id and equal CreatedDate and UpdatedDate in UTC. SetStatus refreshes
 * UpdatedDate, so a run whose status stops changing eventually reports Expired.
 */
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities.Others;

namespace Pelbefen.Domain.Entities.WorkSchedules;

public class WorkSchedule : IIdentifiable<Guid>
{
  public WorkSchedule()
  {
    this.Id = Guid.NewGuid();
    this.CreatedDate = DateTime.UtcNow;
    this.UpdatedDate = this.CreatedDate;
  }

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

  public TimeSpan TimeSinceUpdated => DateTime.UtcNow - UpdatedDate;
  private TimeSpan ExpirationTimeout => WorkerType switch
  {
    WorkerType.TaskScheduler => TimeSpan.FromMinutes(1),
    WorkerType.AppSettingsEncryptor => TimeSpan.FromHours(2),
    _ => TimeSpan.FromMinutes(30),
  };
  /// <summary>
  /// A run is expired only while it is unfinished and untouched past its timeout. A TaskScheduler
  /// run last updated 90 seconds ago with no FinishedDate is expired, while a finished run never
  /// is.
  /// </summary>
  public bool Expired => !FinishedDate.HasValue && this.TimeSinceUpdated > this.ExpirationTimeout;

  public bool SetStatus(WorkScheduleStatus status, string? message = null)
  {
    this.Status = status;
    this.StatusMessage = message;
    this.UpdatedDate = DateTime.UtcNow;
    // Ending statuses stamp FinishedDate and any other status clears it, so moving back from an
    // ending status makes the run unfinished and subject to expiry again.
    if (status.IsEndingStatus())
      this.FinishedDate = DateTime.UtcNow;
    else
      this.FinishedDate = null;

    // Returning to Planned resets CreatedDate to the same instant as UpdatedDate and blanks the
    // message, replacing any message that was passed in.
    if (status == WorkScheduleStatus.Planned)
    {
      this.CreatedDate = this.UpdatedDate;
      this.StatusMessage = "";
    }

    return true;
  }

}
