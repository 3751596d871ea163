/*
 * Tracks one SLA running on an issue under an SLA definition: an int status, a required start
 * date, optional stop and due dates, total and elapsed time in whole seconds, and an optional
 * remaining TimeSpan. IssueSLAHistory holds the status rows recorded for it.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueSLAEF : HorizonEntityBase, IIssueUpdatingComponent
    {
        public int SLAStatus { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? StopDate { get; set; }
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// Whole seconds stored as int top out at 2,147,483,647, about 68 years.
        /// </summary>
        public int DurationInSeconds { get; set; }
        public int ElapsedTimeInSeconds { get; set; }
        public TimeSpan? RemainingTime { get; set; }

        public Guid IssueId { get; set; }
        public Guid SLADefinitionId { get; set; }

        public IssueEF Issue { get; set; }
        public SLADefinitionEF SLADefinition { get; set; }
        public ICollection<IssueSLAHistoryEF> IssueSLAHistory { get; set; }
        /// <summary>
        /// IssueId is a non-nullable Guid, so the Guid? returned here always has a value.
        /// </summary>
        public Guid? GetIssueId() => this.IssueId;
    }
}
