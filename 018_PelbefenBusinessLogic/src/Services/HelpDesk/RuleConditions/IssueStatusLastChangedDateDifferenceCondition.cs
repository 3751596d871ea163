/*
 * Decides whether the time since an issue's status last changed, counted in whole days, hours or
 * minutes, compares to a configured threshold under a configured operator. The constructor hands
 * the operator and left operand to the base condition and keeps the params and data context for
 * later. CheckConditionAsync loads the last status-change date through the issue repository, picks
 * a branch by time unit, then by operator, and compares elapsed time from DateTime.Now against the
 * threshold. CheckCondition is a blocking wrapper over it.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public partial class IssueStatusLastChangedDateDifferenceCondition : IssueCondition, ISubjectCondition
{
    /// <summary>
    /// Supplies the issue repository queried for the last status-change date on every check.
    /// </summary>
    private readonly DAOContext context;
    public DateDifferenceConditionParams _params;

    /// <summary>
    /// _params is dereferenced in the base call, so it must not be null.
    /// </summary>
    public IssueStatusLastChangedDateDifferenceCondition(Issue issue, DateDifferenceConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
    {
        this.context = context;
        this._params = _params;
    }

    public bool CheckCondition()
    {
        // Blocks the calling thread until the async check finishes and returns its result.
        return CheckConditionAsync().GetAwaiter().GetResult();
    }

    public async Task<bool> CheckConditionAsync()
    {
        DateTime? GetLastStatusChanged = await this.context.IssueRepository.GetLastStatusChangedDate(issue.Id);
        // An issue with no recorded status change never satisfies the condition.
        if (GetLastStatusChanged == null) return false;

        // Day mode strips the time of day from both sides, so it counts calendar days: a change at
        // 23:50 yesterday checked at 00:10 today is 1 day.
        if (_params.RightArgument.TimeUnit == "day")
        {
            DateTime? first = DateTime.Now.Date;
            DateTime? second = GetLastStatusChanged.Value.Date;
            int rightTime = _params.RightArgument.ThresholdValue;
            if (_params.Operator == ">")
            {
                return (first - second).Value.Days > rightTime;
            }
            if (_params.Operator == "<")
            {
                return (first - second).Value.Days < rightTime;
            }
            else if (_params.Operator == ">=")
            {
                return (first - second).Value.Days >= rightTime;
            }
            else if (_params.Operator == "<=")
            {
                return (first - second).Value.Days <= rightTime;
            }
            else if (_params.Operator == "=")
            {
                // Both values are already dates, so this matches the other day comparisons.
                return (first.Value.Date - second.Value.Date).Days == rightTime;
            }
            else if (_params.Operator == "!=")
            {
                return (first.Value.Date - second.Value.Date).Days != rightTime;
            }
        }

        else if (_params.RightArgument.TimeUnit == "hour")
        {
            // Hour mode uses full timestamps, and the int cast truncates toward zero: 5 h 59 min
            // counts as 5.
            DateTime? first = DateTime.Now;
            DateTime? second = GetLastStatusChanged.Value;
            int rightTime = _params.RightArgument.ThresholdValue;
            if (_params.Operator == ">")
            {
                return (int)(first - second).Value.TotalHours > rightTime;
            }
            if (_params.Operator == "<")
            {
                return (int)(first - second).Value.TotalHours < rightTime;
            }
            else if (_params.Operator == ">=")
            {
                return (int)(first - second).Value.TotalHours >= rightTime;
            }
            else if (_params.Operator == "<=")
            {
                return (int)(first - second).Value.TotalHours <= rightTime;
            }
            else if (_params.Operator == "=")
            {
                return (int)(first - second).Value.TotalHours == rightTime;
            }
            else if (_params.Operator == "!=")
            {
                return (int)(first - second).Value.TotalHours != rightTime;
            }
        }

        else if (_params.RightArgument.TimeUnit == "minute")
        {
            // Minutes truncate the same way: 2 min 59 s counts as 2.
            DateTime? first = DateTime.Now;
            DateTime? second = GetLastStatusChanged.Value;
            int rightTime = _params.RightArgument.ThresholdValue;
            if (_params.Operator == ">")
            {
                return (int)(first - second).Value.TotalMinutes > rightTime;
            }
            if (_params.Operator == "<")
            {
                return (int)(first - second).Value.TotalMinutes < rightTime;
            }
            else if (_params.Operator == ">=")
            {
                return (int)(first - second).Value.TotalMinutes >= rightTime;
            }
            else if (_params.Operator == "<=")
            {
                return (int)(first - second).Value.TotalMinutes <= rightTime;
            }
            else if (_params.Operator == "=")
            {
                return (int)(first - second).Value.TotalMinutes == rightTime;
            }
            else if (_params.Operator == "!=")
            {
                return (int)(first - second).Value.TotalMinutes != rightTime;
            }
        }
        // Reached when the time unit or operator matches none of the exact, case-sensitive strings
        // above.
        return false;
    }
}
