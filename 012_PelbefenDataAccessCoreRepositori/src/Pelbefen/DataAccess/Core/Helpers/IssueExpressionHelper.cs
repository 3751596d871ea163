/*
 * Builds reusable expression-tree predicates over IssueEF for filtering issue queries by category,
 * closure, assignee, reopening history and SLA state. Each SLA predicate looks at the issue's
 * IssueSLA rows for one action (Resolution or Response) and ignores rows whose status is
 * Completed. The negated forms either wrap a positive predicate with LinqKit's
 * PredicateBuilder.Not or negate Any inline. Combined predicates are composed with LinqKit's And.
 */
using LinqKit;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public static class IssueExpressionHelper
    {
        /// <summary>
        /// The captured categoryId is kept in the expression tree, so each call yields a predicate
        /// bound to its own value.
        /// </summary>
        public static Expression<Func<IssueEF, bool>> IssueCategoryPredicate(Guid categoryId) => (x) => x.IssueCategoryId == categoryId;


        #region IssueSLAIssueResolution

        public static Expression<Func<IssueEF, bool>> SLAExpiredInResolution()
        {
            // An issue matches when at least one uncompleted resolution SLA has run strictly past
            // its duration. For example, elapsed 3600 against duration 3600 does not match, but
            // 3601 does.
            return x => x.IssueSLA.Any(x => x.SLADefinition.SLAAction == SLADefinitionAction.Resolution &&
                                 x.ElapsedTimeInSeconds > x.DurationInSeconds &&
                                 x.SLAStatus != (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.Completed);
        }
        public static Expression<Func<IssueEF, bool>> NotSLAExpiredInResolution()
        {
            // The negation also matches issues that have no resolution SLA at all, not only those
            // whose SLAs are still within time.
            return PredicateBuilder.Not(IssueExpressionHelper.SLAExpiredInResolution());
        }
        public static Expression<Func<IssueEF, bool>> HasSLAInResolution()
        {
            return x => x.IssueSLA.Any(x => x.SLADefinition.SLAAction == SLADefinitionAction.Resolution &&
                                            x.SLAStatus != (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.Completed);
        }
        /// <summary>
        /// This matches when an issue has no IssueSLA rows, or when every resolution SLA it has is
        /// Completed.
        /// </summary>
        public static Expression<Func<IssueEF, bool>> NotHasSLAInResolution()
        {
            return x => !x.IssueSLA.Any(x => x.SLADefinition.SLAAction == SLADefinitionAction.Resolution &&
                                             x.SLAStatus != (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.Completed);
        }
        #endregion
        #region IssueSLAIssueResponse

        public static Expression<Func<IssueEF, bool>> HasSLAInResponse()
        {
            return x => x.IssueSLA.Any(x => x.SLADefinition.SLAAction == SLADefinitionAction.Response &&
                                            x.SLAStatus != (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.Completed);
        }
        public static Expression<Func<IssueEF, bool>> NotHasSLAInResponse()
        {
            return x => !x.IssueSLA.Any(x => x.SLADefinition.SLAAction == SLADefinitionAction.Response &&
                                             x.SLAStatus != (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.Completed);
        }
        /// <summary>
        /// The rule mirrors SLAExpiredInResolution but applies to Response SLAs, including the
        /// strict greater-than comparison.
        /// </summary>
        public static Expression<Func<IssueEF, bool>> SLAExpiredInResponse()
        {
            return x => x.IssueSLA.Any(x => x.SLADefinition.SLAAction == SLADefinitionAction.Response &&
                                 x.ElapsedTimeInSeconds > x.DurationInSeconds &&
                                 x.SLAStatus != (int)Pelbefen.Shared.Helpdesk.IssueSLAStatus.Completed);
        }
        public static Expression<Func<IssueEF, bool>> NotSLAExpiredInResponse()
        {
            return PredicateBuilder.Not(SLAExpiredInResponse());
        }
        #endregion

        /// <summary>
        /// Checks if the issue not closed
        /// </summary>
        public static Expression<Func<IssueEF, bool>> IssueNotClosed() => (x) => x.ClosedDate == null;

        /// <summary>
        /// Checks if the issue is closed
        /// </summary>
        public static Expression<Func<IssueEF, bool>> IssueClosed() => (x) => x.ClosedDate != null;

        /// <summary>
        /// This matches issues that have a ClosedDate but still carry an uncompleted resolution
        /// SLA.
        /// </summary>
        public static Expression<Func<IssueEF, bool>> IssueClosedAndSLAInResolution()
        {
            return IssueClosed().And(HasSLAInResolution());
        }

        /// <summary>
        /// Closed within the work week that starts on the given Monday (Monday 00:00 up to the next
        /// Monday 00:00).
        /// </summary>
        public static Expression<Func<IssueEF, bool>> IssueClosedInWeek(DateOnly monday)
        {
            var from = monday.ToDateTime(TimeOnly.MinValue);
            // The upper bound is exclusive, so a ClosedDate of exactly the next Monday at 00:00
            // falls in the following week.
            var to = from.AddDays(7);
            return (x) => x.ClosedDate != null && x.ClosedDate >= from && x.ClosedDate < to;
        }

        /// <summary>
        /// The id is nullable and is compared directly with PersonId, so only relations in the
        /// Assignee context count.
        /// </summary>
        public static Expression<Func<IssueEF, bool>> AssigneePerson(Guid? id)
        {
            return x => x.IssueRelationIssue.Any(r => r.PersonId == id &&
                                                      r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee);
        }
        public static Expression<Func<IssueEF, bool>> NoAssigneePerson()
        {
            // Relations in the Assignee context with a null PersonId do not count as an assignee
            // here.
            return x => !x.IssueRelationIssue.Any(r => r.PersonId.HasValue &&
                                                       r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee);
        }
        public static Expression<Func<IssueEF, bool>> RenewedInHistory()
        {
            // An issue counts as renewed when any history row for the IssueClosedDate attribute
            // has a null new value, meaning its closed date was cleared.
            return y => y.IssueHistory.Any((x => x.IssueId == y.Id &&
                                                 x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueClosedDate &&
                                                 x.NewValueText == null));
        }
    }
}
