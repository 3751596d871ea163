/*
 * Decides whether an issue's cost centers overlap a given list, either for one issue or as a
 * filter over an issue query. IssueCostCenterConditionParams reads the list from the JSON right
 * operand. The left operand is passed to the base and not read here. CheckConditionAsync compares
 * id lists in memory, and the two query methods apply the same rules to relation rows.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueCostCenterConditionParams : ConditionParams
    {
        public List<Guid> CostCenterIds { get; set; }

        public IssueCostCenterConditionParams() { }

        public IssueCostCenterConditionParams(ConditionParams c) : base(c)
        {
            this.CostCenterIds = JsonConvert.DeserializeObject<IssueCostCenterConditionParams>(c.RightOperandValue).CostCenterIds;
        }
    }

    public class IssueCostCenterCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        public List<Guid> costCenterIds { get; set; }

        public IssueCostCenterCondition(Issue issue, IssueCostCenterConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.costCenterIds = _params.CostCenterIds;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            List<Guid>? issueCostCenterIds = null;
            // An empty Id means the issue is unsaved, so its in-memory CostCenters are used;
            // otherwise the repository supplies the ids.
            if (base.issue.Id == Guid.Empty)
            {
                // Try cost centers
                issueCostCenterIds = issue.CostCenters?.Select(x => x.Id).ToList();
            }
            else { issueCostCenterIds = await context.IssueRepository.GetCostCenterIds(issueId: issue.Id); }

            // With no cost centers, the result is false for both operators.
            if (issueCostCenterIds is null || issueCostCenterIds.Count == 0)
                return false;

            switch (this._operator.ToUpper())
            {
                case "IN":
                    // Example: rule list {X,Z} against ticket {X,Y} finds X, so IN is true; an
                    // unknown operator gives false.
                    return this.costCenterIds.Any(x => issueCostCenterIds.Contains(x));
                case "NOT IN":
                    return !this.costCenterIds.Any(x => issueCostCenterIds.Contains(x));
                default:
                    return false;
            }
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            switch (this._operator.ToUpper())
            {
                case "IN":
                    // The null check before the cast skips relation rows that carry no cost
                    // center.
                    q = q.Where(c => c.IssueRelationIssue.Any(r => r.CostCenterId != null
                              && this.costCenterIds.Contains((Guid)r.CostCenterId)));
                    break;
                case "NOT IN":
                    // This query keeps tickets with at least one cost center and none in the list,
                    // as CheckConditionAsync does: ticket {X,Y} against list {X} is false in both.
                    q = q.Where(c => c.IssueRelationIssue.Any(r => r.CostCenterId != null)
                              && !c.IssueRelationIssue.Any(r => r.CostCenterId != null
                              && this.costCenterIds.Contains((Guid)r.CostCenterId)));
                    break;
            }

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            switch (this._operator.ToUpper())
            {
                case "IN":
                    // IN is false for tickets that have cost centers but none from the list. A
                    // ticket with no cost center is kept by neither the true nor the false IN
                    // query.
                    q = q.Where(c => c.IssueRelationIssue.Any(r => r.CostCenterId != null)
                              && !c.IssueRelationIssue.Any(r => r.CostCenterId != null
                              && this.costCenterIds.Contains((Guid)r.CostCenterId)));
                    break;
                case "NOT IN":
                    // NOT IN is false when any of the ticket's cost centers is in the list, so no
                    // separate existence check is needed.
                    q = q.Where(c => c.IssueRelationIssue.Any(r => r.CostCenterId != null
                              && this.costCenterIds.Contains((Guid)r.CostCenterId)));
                    break;
            }

            return q;
        }
    }
}
