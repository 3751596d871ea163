using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class IssueCreateTypeConditionParams : ConditionParams
{
    /// <summary>
    /// If true, the condition is true when the issue (stored in the db or being created) was created by a rule.
    /// Else, the condition is true when the issue was not created by a rule.
    /// </summary>
    public bool Value { get; set; }

    /// <summary>
    /// IssueCreateTypeConditionParams _params.RightOperandValue should be a JSON object holding Value
    /// IssueCreateTypeConditionParams _params.Operator should be =
    /// </summary>
    public IssueCreateTypeConditionParams() : base()
    {

    }

    public IssueCreateTypeConditionParams(ConditionParams c) : base(c)
    {
        // Only Value is read from the RightOperandValue JSON. A missing field deserializes as
        // false, meaning "not created by a rule".
        Value = JsonConvert.DeserializeObject<IssueCreateTypeConditionParams>(c.RightOperandValue).Value;
    }
}

public class IssueCreateTypeCondition : IssueCondition, ISubjectCondition
{
    DAOContext context;
    public bool value { get; private set; }

    public IssueCreateTypeCondition(Issue issue, IssueCreateTypeConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
    {
        this.value = _params.Value;
        this.context = context;
    }

    public bool CheckCondition()
    {
        return this.CheckConditionAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// A ticket counts as rule-created when CreatingRuleId is non-null. Unsaved tickets (default
    /// Id) are read from memory, and stored ones from the database.
    /// </summary>
    public async Task<bool> CheckConditionAsync()
    {
        Guid? creatingRuleId;

        if (this.issue.Id == default)
        {
            creatingRuleId = this.issue.CreatingRuleId;
        }
        else
        {
            creatingRuleId = await this.context.IssueRepository.GetCreatingRuleId(this.issue.Id);
        }

        // Value picks which outcome counts as true, and the operator is not consulted.
        if (value)
        {
            return creatingRuleId != null;
        }
        else
        {
            return creatingRuleId == null;
        }
    }

    /// <summary>
    /// These filters test CreatingRuleId and follow value in the same way as CheckCondition.
    /// </summary>
    public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
    {
        var issueIdsWithPredicate = value ? q.Where(x => x.CreatingRuleId != null) : q.Where(x => x.CreatingRuleId == null);
        return issueIdsWithPredicate;
    }

    public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
    {
        var issueIdsWithPredicate = value ? q.Where(x => x.CreatingRuleId == null) : q.Where(x => x.CreatingRuleId != null);
        return issueIdsWithPredicate;
    }
}
