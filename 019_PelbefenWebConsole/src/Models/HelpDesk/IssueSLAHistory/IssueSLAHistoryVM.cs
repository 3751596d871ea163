/*
 * One status change in an issue SLA's history, whose status is turned into a display name by a
 * localizer that is set later.
 */
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueSLAHistory
{
    public class IssueSLAHistoryVM
    {
        public IssueSLAStatus SLAStatus { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid IssueSLAId { get; set; }

        /// <summary>
        /// Stays null until Localize runs, and SLAStatusDisplayName falls back to plain names while
        /// it is null.
        /// </summary>
        public IHtmlLocalizer? Localizer { get; set; }

        public void Localize(IHtmlLocalizer<SharedResource> htmlLocalizer)
        {
            Localizer = htmlLocalizer;
        }

        public string? SLAName { get; set; }
        public string? SLAActionName { get; set; }

        /// <summary>
        /// Each known status uses its resource text when a localizer is set, and otherwise the
        /// status name itself. Any other status gives an empty string.
        /// </summary>
        public string? SLAStatusDisplayName => SLAStatus switch
        {
            IssueSLAStatus.InProgress => Localizer?["InProgress"].Value ?? "InProgress",
            IssueSLAStatus.Paused => Localizer?["Paused"].Value ?? "Paused",
            IssueSLAStatus.Cancelled => Localizer?["Cancelled"].Value ?? "Cancelled",
            IssueSLAStatus.Completed => Localizer?["Completed"].Value ?? "Completed",

            _ => ""
        };
    }
}
