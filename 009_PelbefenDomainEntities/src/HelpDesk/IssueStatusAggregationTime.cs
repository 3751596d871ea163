/*
 * Holds a count of seconds for one pair of issue and status, with the time it was last aggregated.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueStatusAggregationTime : BaseModel
    {
        public Guid IssueId { get; set; }
        public Guid IssueStatusId { get; set; }
        public int TimeInSeconds { get; set; }
        public DateTime? LastAggregationTime { get; set; }
    }
}
