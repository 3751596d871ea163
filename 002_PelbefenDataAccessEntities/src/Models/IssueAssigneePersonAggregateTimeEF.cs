
/*
 * Holds time totals for one issue per assignee group or person, in int seconds. An int caps each
 * total at 2,147,483,647 seconds, about 68 years, and LastAggregationTime may be null.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;

    public partial class IssueAssigneePersonAggregateTimeEF : HorizonEntityBase
    {
        public Guid IssueId { get; set; }
        public IssueEF Issue { get; set; }

        public Guid? AssigneeGroupId { get; set; }
        public UserGroupEF AssigneeGroup { get; set; }

        public Guid? AssigneePersonId { get; set; }
        public PersonEF AssigneePerson { get; set; }

        public int TimeInSeconds { get; set; }
        public int SLATimeInSeconds { get; set; }

        public DateTime? LastAggregationTime { get; set; }

    }
}
