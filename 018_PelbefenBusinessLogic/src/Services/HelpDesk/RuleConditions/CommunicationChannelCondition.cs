/*
 * Checks an issue's communication channel against a list of channel ids with the IN or NOT IN
 * operator, either for one issue or as a pair of filters over an issue query. The params class
 * takes the id list from the JSON right operand, and the condition copies it into a public
 * property used by both paths. For a single issue, the channel is read from the database when the
 * issue is already stored, and from the in-memory object otherwise. An issue without a channel
 * never satisfies either operator.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class CommunicationChannelConditionParams : ConditionParams
{
    public List<Guid> CommunicationChannelIds { get; set; }


    public CommunicationChannelConditionParams()
    {

    }

    public CommunicationChannelConditionParams(ConditionParams c) : base(c)
    {
        CommunicationChannelIds = JsonConvert.DeserializeObject<CommunicationChannelConditionParams>(c.RightOperandValue).CommunicationChannelIds;
    }

}

public class CommunicationChannelCondition : IssueCondition, ISubjectCondition
{
    private readonly DAOContext context;
    public List<Guid> communicationChannelIds { get; private set; }

    public CommunicationChannelCondition(Issue issue, CommunicationChannelConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
    {
        communicationChannelIds = _params.CommunicationChannelIds;
        this.context = context;
    }

    public bool CheckCondition()
    {
        return CheckConditionAsync().GetAwaiter().GetResult();
    }

    public async Task<bool> CheckConditionAsync()
    {
        Guid? communicationChannelId = null;

        // An issue with a default id or no stored row has only the value on the object to go by.
        // For a stored issue, the database value is used instead of the object's property.
        if (issue.Id == default || !await context.IssueRepository.ExistsIssue(issue.Id))
        {
            communicationChannelId = issue.CommunicationChannelId;
        }
        else
        {
            communicationChannelId = await context.IssueRepository.GetIssueCommunicationChannelId(issue.Id);
        }


        // With no channel neither IN nor NOT IN holds, so the result is false even for NOT IN.
        if (communicationChannelId == null)
            return false;

        // Operators are compared after upper-casing, so "in" and "not in" also work. Any other
        // operator yields false.
        if (_operator.ToUpper() == "IN")
        {
            return communicationChannelIds.Contains(communicationChannelId.Value);
        }
        if (_operator.ToUpper() == "NOT IN")
        {
            return !communicationChannelIds.Contains(communicationChannelId.Value);
        }
        return false;
    }

    public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
    {
        // Issues with no channel are left out of the true results and kept in the false results,
        // matching the single-record check that returns false for them.
        if (_operator.ToUpper() == "IN")
        {
            q = q.Where(c => c.CommunicationChannelId != null && communicationChannelIds.Contains((Guid)c.CommunicationChannelId));
        }
        else if (_operator.ToUpper() == "NOT IN")
        {
            q = q.Where(c => c.CommunicationChannelId != null && !communicationChannelIds.Contains((Guid)c.CommunicationChannelId));
        }
        return q;
    }

    /// <summary>
    /// For an operator other than IN or NOT IN, both query builders return the query unfiltered.
    /// </summary>
    public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
    {
        if (_operator.ToUpper() == "IN")
        {
            // Null channels are included here so that this filter is the exact complement of the
            // IN branch in GetDataQueryOnTrue.
            q = q.Where(c => c.CommunicationChannelId == null || !communicationChannelIds.Contains((Guid)c.CommunicationChannelId));
        }
        else if (_operator.ToUpper() == "NOT IN")
        {
            q = q.Where(c => c.CommunicationChannelId == null || communicationChannelIds.Contains((Guid)c.CommunicationChannelId));
        }
        return q;
    }
}
