/*
 * Detailed view of one SLA on an issue, with its dates, timing, definition and status history. The
 * progress and remaining-time values are computed from those fields. Localize must run before the
 * display names are read, and it needs SLADefinition and IssueSLAHistory to be non-null.
 */
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.HelpDesk.IssueSLAHistory;
using Pelbefen.Web.Console.Models.HelpDesk.SLADefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueSLA
{
    public class IssueSLAVM
    {
        public Guid Id { get; set; }
        public IssueSLAStatus SLAStatus { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? StopDate { get; set; }
        public DateTime? DueDate { get; set; }
        public int DurationInSeconds { get; set; }
        public int ElapsedTimeInSeconds { get; set; }

        public Guid IssueId { get; set; }

        public Guid SLADefinitionId { get; set; }
        public SLADefinitionVM? SLADefinition { get; set; }
        public List<IssueSLAHistoryVM> IssueSLAHistory { get; set; }

        public TimeSpan? RemainingTime { get; set; }
        /// <summary>
        /// A null RemainingTime counts as zero, and the cast drops any fractional seconds.
        /// </summary>
        public long RemainingTimeSeconds => (long)(RemainingTime ?? TimeSpan.Zero).TotalSeconds;
        /// <summary>
        /// Formats days, hours and minutes with escaped separators, so one day, two hours and five
        /// minutes shows as "01.02:05". A null value shows as "00.00:00".
        /// </summary>
        public string RemainingTimeString => (RemainingTime ?? TimeSpan.Zero).ToString("dd\\.hh\\:mm");

        public bool IsIssueActive { get; set; }

        /// <summary>
        /// Elapsed over duration as a percentage, for example 1800 / 3600 * 100 = 50. A duration of
        /// 0 gives Infinity, or NaN when elapsed is also 0, instead of an exception.
        /// </summary>
        public double Progress => (double)ElapsedTimeInSeconds / (double)DurationInSeconds * 100;
        /// <summary>
        /// Caps the bar value at 100, so an overrun SLA at 150 percent still shows as full.
        /// </summary>
        public double ProgressLimited => Math.Min(Progress, 100);

        /// <summary>
        /// Hands the localizer to the definition and to every history entry, so their display names
        /// can be translated.
        /// </summary>
        public void Localize(IHtmlLocalizer<SharedResource> htmlLocalizer)
        {
            SLADefinition.Localizer = htmlLocalizer;
            foreach (var item in IssueSLAHistory)
            {
                item.Localize(htmlLocalizer);
            }
        }
    }
}
