/*
 * Decides whether an issue's creation time of day compares to a threshold under the configured
 * operator, and builds matching Entity Framework query filters. For an issue that is not yet
 * stored, it reads CreatedDate from the in-memory issue. Otherwise it loads the stored created
 * date through the issue repository. Only the TimeOfDay part is compared, so the calendar date is
 * ignored. GetDataQueryOnFalse applies the opposite comparison to GetDataQueryOnTrue.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class IssueCreatedDateCondition : IssueCondition, ISubjectCondition
{
    private readonly DAOContext context;

    /// <summary>
    /// IssueCreatedDateConditionParams _params.LeftOperandValue should be a TimeSpan formatted in string
    /// IssueCreatedDateConditionParams _params.RightOperandValue should be just empty ""
    /// IssueCreatedDateConditionParams _params.Operator should be > , < , >= , <= , = 
    /// </summary>
    public IssueCreatedDateConditionParams _params { get; private set; }

    public IssueCreatedDateCondition(
        Pelbefen.Domain.Entities.HelpDdesk.Issue issue,
        IssueCreatedDateConditionParams _params,
        DAOContext context)
        : base(issue, _params.Operator, _params.LeftOperandValue)
    {
        this.context = context;
        this._params = _params;
    }

    public bool CheckCondition()
    {
        // Blocks on the async check so that synchronous callers get the same answer.
        return this.CheckConditionAsync().GetAwaiter().GetResult();
    }

    public async Task<bool> CheckConditionAsync()
    {
        TimeSpan issueCreatedDate;

        // A default Id means the issue has not been saved yet, so its own CreatedDate is used
        // instead of a database lookup.
        if (this.issue.Id == default)
        {
            // Keeps only the time of day: an issue created at 14:30 on any day yields 14:30:00, so
            // with ">" and a threshold of 09:00 the condition is true.
            issueCreatedDate = this.issue.CreatedDate.Value.TimeOfDay;
        }
        else
        {
            issueCreatedDate = (await this.context.IssueRepository.GetIssueCreatedDate(this.issue.Id)).Value.TimeOfDay;
        }
        

        if (_operator == ">")
        {
            return issueCreatedDate > this._params.ThresholdTimeValue;
        }
        else if (_operator == "<")
        {
            return issueCreatedDate < this._params.ThresholdTimeValue;
        }
        else if (_operator == ">=")
        {
            return issueCreatedDate >= this._params.ThresholdTimeValue;
        }
        else if (_operator == "<=")
        {
            return issueCreatedDate <= this._params.ThresholdTimeValue;
        }
        else if (_operator == "=")
        {
            return issueCreatedDate == this._params.ThresholdTimeValue;
        }

        // Any operator other than the five handled above yields false.
        return false;
    }

    public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
    {
        // Copying the threshold into a local means the lambdas capture a plain value rather than
        // this condition object.
        var _paramsLocal = this._params;
        var thresholdTimeValue = _paramsLocal.ThresholdTimeValue;
        if (_operator == ">")
        {
            // The HasValue guard leaves out issues with no created date.
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay > thresholdTimeValue);
        }
        else if (_operator == "<")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay < thresholdTimeValue);
        }
        else if (_operator == ">=")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay >= thresholdTimeValue);
        }
        else if (_operator == "<=")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay <= thresholdTimeValue);
        }
        else if (_operator == "=")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay == thresholdTimeValue);
        }

        // For an unrecognised operator, q is returned without any filter.
        return q;
    }

    public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
    {
        var _paramsLocal = this._params;
        var thresholdTimeValue = _paramsLocal.ThresholdTimeValue;
        // Each branch negates the matching comparison in GetDataQueryOnTrue, so ">" becomes "<=".
        // Issues with no CreatedDate are excluded here too, so they match neither filter.
        if (_operator == ">")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay <= thresholdTimeValue);
        }
        else if (_operator == "<")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay >= thresholdTimeValue);
        }
        else if (_operator == ">=")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay < thresholdTimeValue);
        }
        else if (_operator == "<=")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay > thresholdTimeValue);
        }
        else if (_operator == "=")
        {
            q = q.Where(x => x.CreatedDate.HasValue && x.CreatedDate.Value.TimeOfDay != thresholdTimeValue);
        }

        return q;
    }
}
