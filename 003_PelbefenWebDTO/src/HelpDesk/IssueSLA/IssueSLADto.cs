/*
 * Full SLA state for one issue. It holds the status, the start, stop and due dates, and the timing
 * figures, with the linked SLADefinition and, optionally, its history entries.
 */
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueSLAHistory;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition;

namespace Pelbefen.Web.DTO.HelpDesk.IssueSLA
{
    public class IssueSLADto : BaseDto
    {
        public Guid Id { get; set; }
        public IssueSLAStatus SLAStatus { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? StopDate { get; set; }
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// A nullable TimeSpan here, whereas IssueSLAInlineDto carries remaining time as a string.
        /// </summary>
        public TimeSpan? RemainingTime { get; set; }
        /// <summary>
        /// Whole seconds stored as int, like ElapsedTimeInSeconds.
        /// </summary>
        public int DurationInSeconds { get; set; }
        public int ElapsedTimeInSeconds { get; set; }
        public Guid SLADefinitionId { get; set; }
        public SLADefinitionDto SLADefinition { get; set; } = null!;
        /// <summary>
        /// Nullable. It is absent unless history is included.
        /// </summary>
        public List<IssueSLAHistoryDto>? IssueSLAHistory { get; set; }
    }
}
