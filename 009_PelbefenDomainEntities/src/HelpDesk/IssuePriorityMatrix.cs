/*
 * One cell of an impact-by-urgency grid that maps each pair to a priority. CreateCells builds
 * every combination, and HasSameImpactAndUrgency compares cells by their two keys.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssuePriorityMatrix : BaseModel
    {
        public Guid? IssueImpactId { get; set; }
        public IssueImpact IssueImpact { get; set; }
        public Guid? IssueUrgencyId { get; set; }
        public IssueUrgency IssueUrgency { get; set; }
        public Guid? IssuePriorityId { get; set; }
        public IssuePriority IssuePriority { get; set; }

        public IssuePriorityMatrix()
        {
            
        }
        /// <summary>
        /// Takes impact before urgency and leaves the priority unset.
        /// </summary>
        public IssuePriorityMatrix(Guid? issueImpactId, Guid? issueUrgencyId)
        {
            this.IssueImpactId = issueImpactId;
            this.IssueUrgencyId = issueUrgencyId;
        }

        public bool HasSameImpactAndUrgency(IssuePriorityMatrix item)
        {
            // Compares nullable Guids, so two cells that both lack an impact still match; item
            // must not be null.
            if (this.IssueImpactId == item.IssueImpactId && this.IssueUrgencyId == item.IssueUrgencyId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a cross product with urgency as the outer loop: two urgencies and three impacts
        /// give six cells, ordered by urgency and then impact. An empty list on either side gives
        /// no cells.
        /// </summary>
        public static List<IssuePriorityMatrix> CreateCells(IEnumerable<Guid> urgencyIds, IEnumerable<Guid> impactIds)
            => (from urgencyId in urgencyIds from impactId in impactIds select new IssuePriorityMatrix(impactId, urgencyId)).ToList();
    }
}
