/*
 * Tracks one SLA of an issue under an SLADefinition: its status, start, stop and due dates, and
 * its durations in seconds. EndDate exposes StopDate only after the SLA is completed or cancelled.
 * GetPausePeriodsUntil rebuilds the paused stretches from IssueSLAHistory. It treats each history
 * entry as lasting until the next entry's CreatedDate, or until the given instant for the last
 * entry.
 */
using System.Collections.Generic;
using System.Linq;

using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueSLA : BaseModel
    {
        public IssueSLAStatus SLAStatus { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? StopDate { get; set; }
        public DateTime? DueDate { get; set; }
        public TimeSpan? RemainingTime { get; set; }
        public int DurationInSeconds { get; set; }
        public int ElapsedTimeInSeconds { get; set; }

        public Guid IssueId { get; set; }
        public Guid SLADefinitionId { get; set; }
        public SLADefinition SLADefinition { get; set; }
        public List<IssueSLAHistory> IssueSLAHistory { get; set; }
        /// <summary>
        /// Returns null while the SLA is in any other status, even if StopDate is set.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                switch (SLAStatus)
                {
                    case IssueSLAStatus.Completed:
                    case IssueSLAStatus.Cancelled:
                        return StopDate;
                    default:
                        return null;
                }
            }
        }


        /// <summary>
        /// Example: entries Running at 10:00, Paused at 10:30 and Running at 11:00, with until at
        /// 12:00, yield one period from 10:30 to 11:00. A final Paused entry at 11:30 would add a
        /// period from 11:30 to 12:00.
        /// </summary>
        public IEnumerable<TimePeriod> GetPausePeriodsUntil(DateTime until)
        {
            // IssueSLAHistory must be loaded. An empty history yields no periods.
            if (!IssueSLAHistory.Any())
                yield break;

            var orderedHistory = IssueSLAHistory.OrderBy(x => x.CreatedDate).ToList();

            for (int i = 0; i < orderedHistory.Count; i++)
            {
                DateTime end;
                var current = orderedHistory[i];
                var next = (i < orderedHistory.Count - 1) ? orderedHistory[i + 1] : null;
                if(next == null)
                {
                    end = until;
                }
                else
                {
                    end = next.CreatedDate;
                }

                var pauseLength = current.GetPauseLengthUntil(end);
                // A paused entry whose end is not after its CreatedDate, for example when until
                // lies before it, yields nothing.
                if (pauseLength > TimeSpan.Zero)
                    yield return new TimePeriod(current.CreatedDate, current.CreatedDate + pauseLength);
            }
        }
    }
}
