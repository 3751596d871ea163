/*
 * Decides whether an issue's previous status falls inside or outside a configured set of status
 * ids, for one issue and as filters over an issue query. The single-issue check asks the issue
 * history repository for the previous status. The query filters instead derive it inside the query
 * from the newest status history entry. Both paths treat the operator case-insensitively and
 * accept only "IN" and "NOT IN", and an issue with no previous status matches neither.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssuePreviousStatusCondition : IssueCondition, ISubjectCondition
    {
        public List<Guid> issueStatusIds { get; private set; }

        private readonly DAOContext context;

        /// <summary>
        /// Operator and left operand go to the base condition; the status list arrives already
        /// parsed in the params.
        /// </summary>
        public IssuePreviousStatusCondition(Issue issue, IssuePreviousStatusConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            issueStatusIds = _params.IssueStatusIds;
        }

        public bool CheckCondition()
        {
            // Blocks the calling thread until the async check finishes, then returns its result.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? previousStatusId = await context.IssueHistoryRepository.GetPreviousAssignedToIssueStatusId(issue.Id);

            // With no recorded previous status the result is false, so "NOT IN" is false here too.
            if (!previousStatusId.HasValue)
            {
                return false;
            }

            // Example: with ids {A, B} and previous status A, "in" gives true and "not in" gives
            // false; any other operator, such as "=", falls through to false.
            if (_operator.ToUpper() == "IN")
            {
                return issueStatusIds.Contains(previousStatusId.Value);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !issueStatusIds.Contains(previousStatusId.Value);
            }

            return false;
        }

        public override IQueryable<DataAccess.Entities.Models.IssueEF> GetDataQueryOnFalse(IQueryable<DataAccess.Entities.Models.IssueEF> q)
        {
            IQueryable<DataAccess.Entities.Models.IssueEF> rq = q;
        // LastStatusId is the old value of the issue's most recent status change by ModifiedAt,
        // that is, the status it held before that change; with no status history FirstOrDefault
        // yields null.
        var rx = rq.Select(x => new {Issue = x, LastStatusId = x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus).OrderByDescending(h => h.ModifiedAt).Select(h => h.OldValueId).FirstOrDefault()});
            
            // Compared case-insensitively, like the single-issue check; any other operator leaves
            // every issue in the false set.
            if (_operator.ToUpper() == "IN")
            {
                // Issues with no previous status stay out of both the true and the false sets.
                rq = rx.Where(x => x.LastStatusId.HasValue && !issueStatusIds.Contains(x.LastStatusId.Value)).Select(x => x.Issue);
            }
            else if (_operator.ToUpper() == "NOT IN") {
                rq = rx.Where(x => x.LastStatusId.HasValue && issueStatusIds.Contains(x.LastStatusId.Value)).Select(x => x.Issue);
            }
            
            return rq;
        }

        public override IQueryable<DataAccess.Entities.Models.IssueEF> GetDataQueryOnTrue(IQueryable<DataAccess.Entities.Models.IssueEF> q)
        {
            IQueryable<DataAccess.Entities.Models.IssueEF> rq = q;
        var rx = rq.Select(x => new {Issue = x, LastStatusId = x.IssueHistory.Where(h => h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueStatus).OrderByDescending(h => h.ModifiedAt).Select(h => h.OldValueId).FirstOrDefault()});
            
            // Same case-insensitive comparison as the false filter; any operator other than
            // "IN" or "NOT IN" selects no issues.
            if (_operator.ToUpper() == "IN")
            {
                rq = rx.Where(x => x.LastStatusId.HasValue && issueStatusIds.Contains(x.LastStatusId.Value)).Select(x => x.Issue);
            }
            else if (_operator.ToUpper() == "NOT IN") {
                rq = rx.Where(x => x.LastStatusId.HasValue && !issueStatusIds.Contains(x.LastStatusId.Value)).Select(x => x.Issue);
            }
            else {
                // An always-false predicate keeps the query type but returns no rows.
                rq = q.Where(x => false);
            }
            
            return rq;
        }
    }
}
