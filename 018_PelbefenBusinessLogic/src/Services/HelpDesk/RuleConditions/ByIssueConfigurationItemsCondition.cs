/*
 * Decides whether an issue is linked to any configuration item from a given list, either for one
 * issue or as a filter over an issue query. IssueConfigurationItemConditionParams reads that list
 * from the JSON right operand. CheckConditionAsync uses an unsaved issue's in-memory data, or
 * repository ids for a saved issue. The two query methods add Where clauses on relation rows.
 */
using System.Linq.Expressions;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueConfigurationItemConditionParams : ConditionParams
    {
        public List<Guid> ConfigurationItemIds { get; set; }

        public IssueConfigurationItemConditionParams() { }

        public IssueConfigurationItemConditionParams(ConditionParams c) : base(c)
        {
            this.ConfigurationItemIds = JsonConvert.DeserializeObject<IssueConfigurationItemConditionParams>(c.RightOperandValue).ConfigurationItemIds;
        }
    }

    public class IssueConfigurationItemCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        public List<Guid> configurationItemIds { get; set; }

        public IssueConfigurationItemCondition(Issue issue, IssueConfigurationItemConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.configurationItemIds = _params.ConfigurationItemIds;
        }

        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            List<Guid>? issueConfigurationItemIds = null;
            // An empty Id marks an issue not yet saved, so its ids come from the in-memory object
            // rather than the repository.
            if (base.issue.Id == Guid.Empty)
            {
                // Try CI's
                issueConfigurationItemIds = issue.ConfigurationItems?.Select(x => x.Id).ToList();

                // If null, take the values from AttributesConfigurationItems
                issueConfigurationItemIds ??= issue.AttributesConfigurationItems?.SelectMany(x => x.Value).Distinct().Select(id => id).ToList();
            }
            else { issueConfigurationItemIds = await context.IssueRepository.GetConfigurationItemIds(issueId: issue.Id); }

            // With no linked items, the result is false for both IN and NOT IN.
            if (issueConfigurationItemIds is null || !issueConfigurationItemIds.Any())
                return false;

            // Only left operands containing ConfigurationItem.Id are evaluated here, and any other
            // yields false; the query methods do not read the left operand.
            if (this.leftOperandValue.Contains("ConfigurationItem.Id"))
            {
                switch (this._operator.ToUpper())
                {
                    case "IN":
                        // Example: issue items {A,B} against list {B,C} share B, so IN is true and
                        // NOT IN is false.
                        return issueConfigurationItemIds.Any(x => this.configurationItemIds.Contains(x));
                    case "NOT IN":
                        return !issueConfigurationItemIds.Any(x => this.configurationItemIds.Contains(x));
                }
            }

            return false;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            switch (this._operator.ToUpper())
            {
                case "IN":
                    // The null check runs before the cast, so relation rows without a
                    // configuration item are skipped and the cast never sees null.
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && this.configurationItemIds.Contains((Guid)r.ConfigurationItemId)));
                    break;
                case "NOT IN":
                    q = q.Where(x => !x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && this.configurationItemIds.Contains((Guid)r.ConfigurationItemId)));
                    break;
            }

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            switch (this._operator.ToUpper())
            {
                case "IN":
                    // Each false query negates the matching true query, so the IN false query
                    // includes issues with no linked configuration item.
                    q = q.Where(x => !x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && this.configurationItemIds.Contains((Guid)r.ConfigurationItemId)));
                    break;
                case "NOT IN":
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && this.configurationItemIds.Contains((Guid)r.ConfigurationItemId)));
                    break;
            }

            return q;
        }
    }
}
