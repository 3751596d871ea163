/*
 * Evaluates a rule condition on whether an issue has open or closed child or parent issues, both
 * for a single issue through the issue repository and as a filter over an issue query. The
 * operator string picks one of four relation checks. The stored boolean value is the expected
 * answer, so a value of false turns each check into its negation.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Linq;
using System.Threading.Tasks;

using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueHasRelatedIssueCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        /// <summary>
        /// Expected result of the relation check. CheckConditionAsync and GetDataQueryOnTrue match
        /// when the check equals it, and GetDataQueryOnFalse matches when the check equals its
        /// negation.
        /// </summary>
        public bool value { get; private set; }
        public string operator_ { get; private set; }


        public IssueHasRelatedIssueCondition(Issue issue, IssueHasRelatedIssueConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.value = _params.Value;
            this.operator_ = _params.Operator;
        }

        /// <summary>
        /// Blocks the calling thread until CheckConditionAsync finishes, for callers that need a
        /// synchronous answer.
        /// </summary>
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            // Example: operator HasAnyClosedChildIssue with value false is true only when the
            // repository reports no closed child. An operator outside the four names falls through
            // to false.
            if (this.operator_ == "HasAnyOpenChildIssue")
                return await context.IssueRepository.HasAnyOpenChildIssue(issue.Id) == value;
            else if (this.operator_ == "HasAnyClosedChildIssue")
                return await context.IssueRepository.HasAnyClosedChildIssue(issue.Id) == value;
            else if (this.operator_ == "HasAnyOpenParentIssue")
                return await context.IssueRepository.HasAnyOpenParentIssue(issue.Id) == value;
            else if (this.operator_ == "HasAnyClosedParentIssue")
                return await context.IssueRepository.HasAnyClosedParentIssue(issue.Id) == value;

            return false;
        }
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            // Open means the related issue has no ClosedDate, and relations whose related issue id
            // is null are skipped. An unrecognised operator leaves q unfiltered.
            if (this.operator_ == "HasAnyOpenChildIssue")
                q = q.Where(c => c.IssueRelationParentIssue.Any(r => r.IssueId != null && r.Issue.ClosedDate == null && r.ParentIssueId == c.Id) == value);
            else if (this.operator_ == "HasAnyClosedChildIssue")
                q = q.Where(c => c.IssueRelationParentIssue.Any(r => r.IssueId != null && r.Issue.ClosedDate != null && r.ParentIssueId == c.Id) == value);
            else if (this.operator_ == "HasAnyOpenParentIssue")
                q = q.Where(c => c.IssueRelationParentIssue.Any(r => r.ParentIssueId != null && r.ParentIssue.ClosedDate == null && r.IssueId == c.Id) == value);
            else if (this.operator_ == "HasAnyClosedParentIssue")
                q = q.Where(c => c.IssueRelationParentIssue.Any(r => r.ParentIssueId != null && r.ParentIssue.ClosedDate != null && r.IssueId == c.Id) == value);

            return q;
        }
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            // Mirrors GetDataQueryOnTrue with the expected value negated, so for a known operator
            // the two filters split the issues into complementary sets.
            if (this.operator_ == "HasAnyOpenChildIssue")
                q = q.Where(c => c.IssueRelationParentIssue.Any(r => r.IssueId != null && r.Issue.ClosedDate == null && r.ParentIssueId == c.Id) == !value);
            else if (this.operator_ == "HasAnyClosedChildIssue")
                q = q.Where(c => c.IssueRelationParentIssue.Any(r => r.IssueId != null && r.Issue.ClosedDate != null && r.ParentIssueId == c.Id) == !value);
            else if (this.operator_ == "HasAnyOpenParentIssue")

                q = q.Where(c => c.IssueRelationParentIssue.Any(r => r.ParentIssueId != null && r.ParentIssue.ClosedDate == null && r.IssueId == c.Id) == !value);
            else if (this.operator_ == "HasAnyClosedParentIssue")
                q = q.Where(c => c.IssueRelationParentIssue.Any(r => r.ParentIssueId != null && r.ParentIssue.ClosedDate != null && r.IssueId == c.Id) == !value);

            return q;
        }
    }
}
