using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    /// <summary>
    /// Represents accumulated execution and SLA time for a unique combination of assignee group and assignee person on a specific issue.
    /// </summary>
    public class IssueAssigneePersonAggregateTime : BaseModel
    {
        /// <summary>
        /// One row is expected per distinct combination of issue, assignee group and assignee
        /// person; either assignee may be null.
        /// </summary>
        public Guid IssueId { get; set; }

        public Guid? AssigneeGroupId { get; set; }

        public Guid? AssigneePersonId { get; set; }

        /// <summary>Total execution time in seconds accumulated for this assignment combination.</summary>
        public int TimeInSeconds { get; set; }

        /// <summary>Total SLA time in seconds accumulated for this assignment combination.</summary>
        public int SLATimeInSeconds { get; set; }

        /// <summary>The exact time of the last aggregation event.</summary>
        public DateTime? LastAggregationTime { get; set; }
    }
}
