/*
 * Narrows an issue query to the issues for which the configured date-difference rule does not
 * hold, so it works as the negation of the condition's true query. The time unit picks one of
 * three blocks, and the operator picks one filter inside it. Each filter finds the issue's newest
 * status-change history entry and compares its ModifiedAt with the current time moved back by the
 * threshold. Every filter also drops issues that have no status-change history. If the unit or
 * operator matches none of the listed strings, the query comes back unchanged.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    using System;
    using System.Linq;
    using Pelbefen.Shared;
    using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
    using Pelbefen.DataAccess.Entities.Models;

    /// <summary>
    /// Rule condition which can check a date difference in for IssueStatus history. For instance if an issue has status "Waiting for answer" for more than 24 hours then the issue can be closed
    /// </summary>
    /// <seealso cref="IssueCondition" />
    /// <seealso cref="ISubjectCondition" />
    public partial class IssueStatusLastChangedDateDifferenceCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Gets the data query on false.
        /// </summary>
        /// <param name="q">The query.</param>
        /// <returns></returns>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            // Day mode compares calendar dates only, through .Date, so the time of day of both the
            // change and the cutoff is ignored; e.g. a threshold of 2 evaluated at any moment of
            // day 10 gives the cutoff date day 8.
            if (_params.RightArgument.TimeUnit == "day")
            {
                // The Any check ensures the newest status entry picked by OrderByDescending and
                // FirstOrDefault exists; for "=" this keeps issues whose last status change fell
                // on any date other than the cutoff date.
                if (_params.Operator == "=") q = q.Where(x =>  x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date != DateTime.Now.AddDays(-(double)_params.RightArgument.ThresholdValue).Date);
                // Opposite of the "=" filter: keeps only issues whose last status change happened
                // on the cutoff date itself, i.e. exactly N calendar days ago.
                if (_params.Operator == "!=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date == DateTime.Now.AddDays(-(double)_params.RightArgument.ThresholdValue).Date);
                // Negates "fewer than N days since the change": with cutoff day 8, a change on day
                // 7 or 8 passes (8 >= 7), while a change on day 9 is dropped.
                if (_params.Operator == "<") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays(-(double)_params.RightArgument.ThresholdValue).Date >= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
                // Negates "more than N days": keeps changes on or after the cutoff date; with
                // cutoff day 8, days 8, 9 and 10 pass and day 7 is dropped.
                if (_params.Operator == ">") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays(-(double)_params.RightArgument.ThresholdValue).Date <= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
                // Strict comparison because the negation of "at most N days" is "more than N
                // days": with cutoff day 8, only changes on day 7 or earlier pass.
                if (_params.Operator == "<=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays(-(double)_params.RightArgument.ThresholdValue).Date > x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
                // Negation of "at least N days": only changes strictly after the cutoff date
                // remain, so with cutoff day 8 a change on day 9 passes and one on day 8 does not.
                if (_params.Operator == ">=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays(-(double)_params.RightArgument.ThresholdValue).Date < x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
            }
            else if (_params.RightArgument.TimeUnit == "hour")
            {
                // Hour mode compares full timestamps rather than dates, so "=" and "!=" test the
                // exact instant of now minus N hours; e.g. at 14:30 with threshold 3 the cutoff is
                // 11:30, and this filter keeps every issue whose last status change was at any
                // other instant.
                if (_params.Operator == "=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt != DateTime.Now.AddHours(-(double)_params.RightArgument.ThresholdValue));
                if (_params.Operator == "!=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt == DateTime.Now.AddHours(-(double)_params.RightArgument.ThresholdValue));
                // Same inversion as the day block: "<" keeps changes at or before the cutoff, ">"
                // at or after it, "<=" strictly before and ">=" strictly after; with cutoff 11:30,
                // a change at exactly 11:30 passes this filter and the ">" one but neither strict
                // one.
                if (_params.Operator == "<") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours(-(double)_params.RightArgument.ThresholdValue) >= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
                if (_params.Operator == ">") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours(-(double)_params.RightArgument.ThresholdValue) <= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
                if (_params.Operator == "<=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours(-(double)_params.RightArgument.ThresholdValue) > x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
                if (_params.Operator == ">=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours(-(double)_params.RightArgument.ThresholdValue) < x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.RightArgument.TimeUnit == "minute")
            {
                // Minute mode repeats the hour filters with AddMinutes; a threshold of 90 at 14:30
                // gives a cutoff of 13:00, and the six operators map to the same negated
                // comparisons as above.
                if (_params.Operator == "=") q = q.Where(x =>  x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt != DateTime.Now.AddMinutes(-(double)_params.RightArgument.ThresholdValue));
                if (_params.Operator == "!=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt == DateTime.Now.AddMinutes(-(double)_params.RightArgument.ThresholdValue));
                if (_params.Operator == "<") q = q.Where(x =>  x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes(-(double)_params.RightArgument.ThresholdValue) >= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
                if (_params.Operator == ">") q = q.Where(x =>  x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes(-(double)_params.RightArgument.ThresholdValue) <= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
                if (_params.Operator == "<=") q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes(-(double)_params.RightArgument.ThresholdValue) > x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
                if (_params.Operator == ">=") q = q.Where(x =>  x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes(-(double)_params.RightArgument.ThresholdValue) < x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(z => z.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }

            // The operator strings are distinct, so at most one Where is added per call; the
            // returned query is still deferred and runs only when the caller enumerates it.
            return q;
        }
    }
}
