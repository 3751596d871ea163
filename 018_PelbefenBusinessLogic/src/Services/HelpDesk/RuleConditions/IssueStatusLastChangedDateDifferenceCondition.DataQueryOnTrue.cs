/*
 * Builds the database-side filter for a help-desk rule condition that compares how long ago an
 * issue's status last changed against a threshold. GetDataQueryOnTrue reads the time unit,
 * operator and threshold from the shared _params object, picks one of eighteen unit/operator
 * branches, and appends a single Where clause to the incoming query. The cutoff is the current
 * time moved back by the threshold, and it is compared with the ModifiedAt of the newest status
 * entry in the issue's history. Every branch that filters also requires at least one status
 * history entry, so issues with no such entry never pass.
 */
using System;
using System.Linq;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public partial class IssueStatusLastChangedDateDifferenceCondition : IssueCondition, ISubjectCondition
{
    /// <summary>
    /// Returns q narrowed to issues for which the condition holds; the query is only composed here,
    /// not executed. If TimeUnit is not "day", "hour" or "minute", or Operator is not one of the
    /// six handled strings, no Where is added and every issue in q passes through unchanged.
    /// </summary>
    public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
    {
        // Day mode truncates both the cutoff and the change time to .Date, so the comparison is by
        // calendar day and the time of day is ignored.
        if (_params.RightArgument.TimeUnit == "day")
        {
            // The cutoff sits on the left, so "<" means the last status change is later than the
            // cutoff, that is, less time has passed than the threshold; ">" means more time has
            // passed. The same reading holds in all three units.
            if (_params.Operator == "=")
            {
                // The Any check comes first so the && short-circuits before FirstOrDefault could
                // find no entry; the inner Where, OrderByDescending and FirstOrDefault pick the
                // newest status entry. Example: threshold 3 gives a cutoff date three days before
                // today, and "=" matches issues whose latest status change fell on exactly that
                // day.
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays((double)-_params.RightArgument.ThresholdValue).Date == x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
            }
            else if (_params.Operator == "!=")
            {
                // "!=" still requires a status history entry, so issues with none are excluded
                // here rather than counted as different.
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays((double)-_params.RightArgument.ThresholdValue).Date != x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
            }
            else if (_params.Operator == "<")
            {
                // Example with threshold 2: a last change yesterday has a later date than the
                // cutoff two days back, so it matches; a change exactly two days back does not,
                // since the dates are equal.
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays((double)-_params.RightArgument.ThresholdValue).Date < x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
            }
            else if (_params.Operator == ">")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays((double)-_params.RightArgument.ThresholdValue).Date > x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
            }
            else if (_params.Operator == "<=")
            {
                // "<=" adds the boundary day: with threshold 2, a change exactly two days back
                // matches as well.
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays((double)-_params.RightArgument.ThresholdValue).Date <= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
            }
            else if (_params.Operator == ">=")
            {
                // Example with threshold 0: the cutoff is today's date, so any issue whose latest
                // status change is dated today or earlier matches.
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddDays((double)-_params.RightArgument.ThresholdValue).Date >= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value.Date);
            }

        }
        else if (_params.RightArgument.TimeUnit == "hour")
        {
            // Hour and minute modes compare full timestamps without truncation, so "=" and "!="
            // depend on exact equality of the cutoff and the ModifiedAt value.
            if (_params.Operator == "=")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours((double)-_params.RightArgument.ThresholdValue) == x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == "!=")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours((double)-_params.RightArgument.ThresholdValue) != x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == "<")
            {
                // Example: at 10:00 with threshold 3 the cutoff is 07:00; a last change at 08:00
                // is after it and matches "<", while one at 06:00 does not.
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours((double)-_params.RightArgument.ThresholdValue) < x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == ">")
            {
                // Same example reversed: with a 07:00 cutoff, a last change at 06:00 is earlier
                // and matches ">", meaning more than three hours have passed.
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours((double)-_params.RightArgument.ThresholdValue) > x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == "<=")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours((double)-_params.RightArgument.ThresholdValue) <= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == ">=")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddHours((double)-_params.RightArgument.ThresholdValue) >= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
        }
        else if (_params.RightArgument.TimeUnit == "minute")
        {
            // Minute mode mirrors the hour branches exactly, with AddMinutes in place of AddHours.
            if (_params.Operator == "=")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes((double)-_params.RightArgument.ThresholdValue) == x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == "!=")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes((double)-_params.RightArgument.ThresholdValue) != x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == "<")
            {
                // Example: at 10:00 with threshold 30 the cutoff is 09:30; a last status change at
                // 09:45 matches "<", one at 09:15 does not.
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes((double)-_params.RightArgument.ThresholdValue) < x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == ">")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes((double)-_params.RightArgument.ThresholdValue) > x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == "<=")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes((double)-_params.RightArgument.ThresholdValue) <= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
            else if (_params.Operator == ">=")
            {
                q = q.Where(x => x.IssueHistory.Any(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus) && DateTime.Now.AddMinutes((double)-_params.RightArgument.ThresholdValue) >= x.IssueHistory.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus).OrderByDescending(x => x.ModifiedAt).FirstOrDefault().ModifiedAt.Value);
            }
        }

        // Reached by every path, including unmatched units or operators, in which case q is the
        // caller's query unmodified.
        return q;
    }
}
