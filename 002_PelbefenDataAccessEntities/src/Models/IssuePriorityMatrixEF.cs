/*
 * Ties one issue impact and one issue urgency to an issue priority. All three keys are nullable,
 * so a row may leave any of them unset.
 */
using System;
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssuePriorityMatrixEF : HorizonEntityBase
    {
        public Guid? IssueImpactId { get; set; }
        public IssueImpactEF IssueImpact { get; set; }
        public Guid? IssueUrgencyId { get; set; }
        public IssueUrgencyEF IssueUrgency { get; set; }
        public Guid? IssuePriorityId { get; set; }
        public IssuePriorityEF IssuePriority { get; set; }
    }
}
