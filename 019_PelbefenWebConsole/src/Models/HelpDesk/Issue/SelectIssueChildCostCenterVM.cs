/*
 * Extends the cost center picker with the parent issue id, an optional relation context and the
 * issue-specific view path.
 */
using Pelbefen.Web.Console.Models.Core.CostCenter;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class SelectIssueChildCostCenterVM : SelectCostCenterVM
    {
        public Guid ParentIssueId { get; set; }

        public Guid? RelationContextId { get; set; }

        public SelectIssueChildCostCenterVM() : base("Issues/SelectIssueChildCostCenterView")
        {

        }
    }
}
