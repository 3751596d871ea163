/*
 * Edit model for the priority matrix, which assigns a priority to each pair of impact and urgency.
 * It also carries an on/off switch and the categories excluded from the matrix. Views look up a
 * cell's position in Elements with GetElementIndex.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueImpact;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePriority;
using Pelbefen.Web.Console.Models.HelpDesk.IssueUrgency;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssuePriorityMatrix
{
    public class IssuePriorityMatrixFormVM : ModalContentVM
    {
        public IssuePriorityMatrixFormVM() : base("IssuePrioritiesMatrix/EditableIssuePriorityMatrixView")
        {
        }

        public bool IsOn { get; set; }
        public List<IssuePriorityMatrixVM> Elements { get; set; }
        public List<IssueImpactVM> Impacts { get; set; }
        public List<IssueUrgencyVM> Urgencies { get; set; }
        /// <summary>
        /// The priorities offered as choices for each matrix cell.
        /// </summary>
        public List<IssuePriorityVM> AvalaiblePriorities { get; set; }

        [Display(Name = "Excluded categories")]
        public List<Guid>? ExcludedCategoryIds { get; set; }

        /// <summary>
        /// Finds the first element whose impact and urgency ids both match, then returns its
        /// position. For example, with Elements [(i1,u1), (i1,u2)], a call with i1 and u2 returns
        /// 1. With no match, FirstOrDefault gives null and IndexOf returns -1. Elements must not be
        /// null.
        /// </summary>
        public int GetElementIndex(IssueImpactVM impact, IssueUrgencyVM urgency)
        {
            var item = Elements.FirstOrDefault(e => e.IssueImpactId == impact.Id && e.IssueUrgencyId == urgency.Id);
            return Elements.IndexOf(item);
        }
    }
}
