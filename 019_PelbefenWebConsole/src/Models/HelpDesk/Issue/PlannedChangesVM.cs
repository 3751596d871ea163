/*
 * Maps a planned-change record onto a Kendo scheduler event so it can be placed on a calendar.
 */
using Kendo.Mvc.UI;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class PlannedChangesVM : ISchedulerEvent
    {
        /// <summary>
        /// Leaves every value at its default.
        /// </summary>
        public PlannedChangesVM()
        {
        }

        /// <summary>
        /// A missing PlannedDate becomes default(DateTime). Start and End take the same value, so
        /// each event has zero length. Description, IsAllDay, the time zones and the recurrence
        /// fields keep their defaults.
        /// </summary>
        public PlannedChangesVM(PlannedChangesDto dto)
        {
            Id = dto.Id;
            ReporterName = dto.ReporterName;
            PlannedDate = dto.PlannedDate.GetValueOrDefault();
            Start = dto.PlannedDate.GetValueOrDefault();
            End = dto.PlannedDate.GetValueOrDefault();
            Color = dto.Color;
            Title = dto.Title;
            StatusCode = dto.StatusCode;
        }

        public Guid? Id { get; set; }
        public string? ReporterName { get; set; }

        public string? Color { get; set; }
        public DateTime PlannedDate { get; set; }
        public Guid? StatusCode { get; set; }

        public string? Title { get; set; }
        public string? Description { get; set; }
        public bool IsAllDay { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string? StartTimezone { get; set; }
        public string? EndTimezone { get; set; }
        public string? RecurrenceRule { get; set; }
        public string? RecurrenceException { get; set; }
    }

}
