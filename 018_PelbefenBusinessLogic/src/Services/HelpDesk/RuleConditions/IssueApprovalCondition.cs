/*
 * Tells whether an issue has an approval still waiting for a decision, both for a single issue and
 * as a filter on issue queries. CheckConditionAsync first asks the repository whether the issue
 * has any approval at all. Only then, when the left operand is "IssueApproval.Any.Pending", does
 * it ask whether one is pending.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueApprovalCondition : IssueCondition, ISubjectCondition
    {
        private DAOContext context;

        public IssueApprovalCondition(Issue issue, string _operator, string leftOperandValue, DAOContext context
          ) : base(issue, _operator, leftOperandValue)
        {
            this.context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {

            if (!await context.IssueRepository.AnyApproval(issue.Id))
            {
                return false;
            }
            // Any other left operand makes the condition false even when approvals exist.
            if (leftOperandValue == "IssueApproval.Any.Pending")
            {
                if (await context.IssueRepository.AnyPendingApproval(issue.Id))
                    return true;
            }
            return false;

        }

        public override IQueryable<DataAccess.Entities.Models.IssueEF> GetDataQueryOnTrue(IQueryable<DataAccess.Entities.Models.IssueEF> q)
        {
            // An approval counts as pending when ApprovedOrRejectedDate is not set.
            q = q.Where(x => x.IssueApproval.Any(a => !a.ApprovedOrRejectedDate.HasValue));
            return q;
        }


        public override IQueryable<DataAccess.Entities.Models.IssueEF> GetDataQueryOnFalse(IQueryable<DataAccess.Entities.Models.IssueEF> q)
        {
            // Keeps issues with at least one decided approval, so an issue with both decided and
            // pending approvals appears in both queries.
            q = q.Where(x => x.IssueApproval.Any(a => a.ApprovedOrRejectedDate.HasValue));
            return q;
        }
    }
}
