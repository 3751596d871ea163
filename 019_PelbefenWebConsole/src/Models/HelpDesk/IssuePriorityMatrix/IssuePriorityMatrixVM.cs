/*
 * One cell of the priority matrix, linking an impact and an urgency to the priority that results.
 */
using Pelbefen.Web.Console.Models.HelpDesk.IssuePriority;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssuePriorityMatrix
{
    public class IssuePriorityMatrixVM
    {
        public Guid Id { get; set; }
        public Guid? IssueImpactId { get; set; }
        public Guid? IssueUrgencyId { get; set; }
        public Guid? IssuePriorityId { get; set; }
    }
}
