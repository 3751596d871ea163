using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

/// <summary>
/// RightOperandValue holds JSON for this same type, and only WeekDays is taken from it.
/// </summary>
public class IssueCreatedWeekDayConditionParams : ConditionParams
{
    /// <summary>
    /// A list of ints, representing the week day ids from 0 to 6 [0-Sunday, 1-Monday, 2-Tuesday, 3-Wednesday, 4-Thursday, 5-Friday, 6-Saturday]
    /// If the created date of the issue is in the list of week days, the condition is true.
    /// </summary>
    public List<int> WeekDays { get; set; }

    /// <summary>
    /// IssueCreatedWeekDayConditionParams _params.RightOperandValue should be a JSON object holding WeekDays
    /// IssueCreatedWeekDayConditionParams _params.Operator should be IN or NOT IN
    /// </summary>
    public IssueCreatedWeekDayConditionParams() : base()
    {

    }

    public IssueCreatedWeekDayConditionParams(ConditionParams c) : base(c)
    {
        // Ids follow DayOfWeek, where Sunday is 0. Null or malformed JSON makes this throw or
        // leaves WeekDays null.
        WeekDays = JsonConvert.DeserializeObject<IssueCreatedWeekDayConditionParams>(c.RightOperandValue).WeekDays;
    }
}

public class IssueCreatedWeekDayCondition : IssueCondition, ISubjectCondition
{
    private readonly DAOContext context;

    public IssueCreatedWeekDayConditionParams _params { get; private set; }

    public IssueCreatedWeekDayCondition(
        Pelbefen.Domain.Entities.HelpDdesk.Issue issue,
        IssueCreatedWeekDayConditionParams _params,
        DAOContext context)
        : base(issue, _params.Operator, _params.LeftOperandValue)
    {
        this.context = context;
        this._params = _params;
    }

    public bool CheckCondition()
    {
        return this.CheckConditionAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// A missing or empty WeekDays list gives false for both IN and NOT IN. It does not give true
    /// for NOT IN, even though no day is excluded.
    /// </summary>
    public async Task<bool> CheckConditionAsync()
    {
        bool result = false;
        if (_params.WeekDays == null || _params.WeekDays.Count == 0)
        {
            return result;
        }

        int issueCreatedDateWeekDay;

        // A default Id marks an unsaved ticket, so its own CreatedDate is used instead of a
        // database read.
        if (this.issue.Id == default)
        {
            issueCreatedDateWeekDay = (int)this.issue.CreatedDate.Value.DayOfWeek;
        }
        else
        {
            issueCreatedDateWeekDay = (int)(await this.context.IssueRepository.GetIssueCreatedDate(this.issue.Id)).Value.DayOfWeek;
        }

        // The operators are matched exactly and are case-sensitive; anything else yields false.
        if (_operator == "IN")
        {
            result = this._params.WeekDays.Contains(issueCreatedDateWeekDay);
        }
        else if (_operator == "NOT IN")
        {
            result = !this._params.WeekDays.Contains(issueCreatedDateWeekDay);
        }

        return result;
    }

    /// <summary>
    /// Both query filters return the input unchanged, so weekday rules never narrow ticket queries.
    /// </summary>
    public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
    {
        return q;
    }

    public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
    {
        return q;
    }
}
