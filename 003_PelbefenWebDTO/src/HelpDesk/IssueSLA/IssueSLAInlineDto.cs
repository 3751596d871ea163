using System;

using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.IssueSLA
{
    /// <summary>
    /// A compact SLA view for display. RemainingTime is preformatted text here, whereas IssueSLADto
    /// keeps it as a TimeSpan.
    /// </summary>
    public class IssueSLAInlineDto : BaseDto
    {
        // Progress in Prozent, einmal begrenzt (ProgressLimited) bei Prozent > 100, einmal unbegrenzt. Wird für Balken oder Prozent-Label verwendet
        public double Progress { get; set; }
        /// <summary>
        /// Capped at 100 for progress bars. For example, Progress 130 gives ProgressLimited 100.
        /// </summary>
        public double ProgressLimited { get; set; }

        // Status in einfacher enumeration Form
        public IssueSLAStatus SLAStatus { get; set; }

        public DateTime? StopDate { get; set; }

        /// <summary>
        /// Non-nullable with a null! initialiser, so the mapper must always set it.
        /// </summary>
        public string RemainingTime { get; set; } = null!;

        // vergangene Zeit
        public int ElapsedTimeInSeconds { get; set; }

        // gesamte Zeit
        public int DurationInSeconds { get; set; }
    }
}
