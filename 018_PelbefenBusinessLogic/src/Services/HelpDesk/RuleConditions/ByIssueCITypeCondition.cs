/*
 * Decides whether the configuration items linked to an issue have types from a given list, either
 * for one issue or as a filter over an issue query. IssueCITypeConditionParams turns the JSON
 * right operand into the list of type ids. The left operand picks the mode:
 * IssueConfigurationItems.Any.CITypeId means at least one linked item, and
 * IssueConfigurationItems.All.CITypeId means every linked item. CheckConditionAsync asks the issue
 * repository about one issue, while GetDataQueryOnTrue and GetDataQueryOnFalse add matching Where
 * clauses.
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
    public class IssueCITypeConditionParams : ConditionParams
    {
        public List<Guid> ConfigurationItemTypeIds { get; set; }

        public IssueCITypeConditionParams() { }

        public IssueCITypeConditionParams(ConditionParams c) : base(c)
        {
            // The right operand is read as JSON shaped like this class, and only its
            // ConfigurationItemTypeIds list is kept; a missing property leaves the list null.
            this.ConfigurationItemTypeIds = JsonConvert.DeserializeObject<IssueCITypeConditionParams>(c.RightOperandValue).ConfigurationItemTypeIds;
        }
    }

    public class IssueCITypeCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        protected List<Guid> configurationItemTypeIds { get; private set; }

        public IssueCITypeCondition(Issue issue, IssueCITypeConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.configurationItemTypeIds = _params.ConfigurationItemTypeIds;
        }

        public bool CheckCondition()
        {
            // Blocks the calling thread until the async check finishes and returns its result.
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            bool result = false;
            // An issue with no linked configuration item fails the condition under every mode and
            // operator, NOT IN included.
            if (!await context.IssueRepository.AnyRelatedConfigurationItem(this.issue.Id)) { return result; }

            //a
            if (this.leftOperandValue.Contains("IssueConfigurationItems.Any.CITypeId"))
            {
                // ToUpper makes operator matching case-insensitive; an operator other than IN or
                // NOT IN falls through, and the method ends with false.
                switch (this._operator.ToUpper())
                {
                    case "IN":
                        return await context.IssueRepository.AnyRelatedConfigurationItemWithType(this.issue.Id, this.configurationItemTypeIds);
                    case "NOT IN":
                        return !await context.IssueRepository.AnyRelatedConfigurationItemWithType(this.issue.Id, this.configurationItemTypeIds);
                }
            }

            if (this.leftOperandValue.Contains("IssueConfigurationItems.All.CITypeId"))
            {
                switch (this._operator.ToUpper())
                {
                    case "IN":
                        // Together with the earlier check that some item exists, All IN holds when
                        // no linked item has a type outside the list. Example: types {A,B} against
                        // list {A} give false, and against list {A,B,C} give true.
                        return !await context.IssueRepository.AnyRelatedConfigurationItemWithDifferentType(this.issue.Id, this.configurationItemTypeIds);
                    case "NOT IN":
                        // All NOT IN answers whether some linked item has a type outside the list,
                        // the same predicate as the "All" NOT IN query below.
                        return await context.IssueRepository.AnyRelatedConfigurationItemWithDifferentType(this.issue.Id, this.configurationItemTypeIds);
                }
            }

            return result;
        }

        /// <summary>
        /// Narrows q to issues for which the condition is true, and the captured type list becomes
        /// part of the query expression. The null checks skip relation rows without a configuration
        /// item. If the left operand names neither mode, or the operator is unknown, q comes back
        /// unchanged.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            //a
            if (this.leftOperandValue.Contains("IssueConfigurationItems.Any.CITypeId"))
            {
                switch (this._operator.ToUpper())
                {
                    case "IN":
                        q = q.Where(i => i.IssueRelationIssue.Any(x => x.ConfigurationItemId != null && this.configurationItemTypeIds.Contains(x.ConfigurationItem.CITypeId)));
                        break;

                    case "NOT IN":
                        // Any NOT IN keeps every issue with no linked item of a listed type,
                        // including issues with no linked configuration item at all.
                        q = q.Where(i => !i.IssueRelationIssue.Any(x => x.ConfigurationItemId != null && this.configurationItemTypeIds.Contains(x.ConfigurationItem.CITypeId)));
                        break;
                }
            }

            //b
            if (this.leftOperandValue.Contains("IssueConfigurationItems.All.CITypeId"))
            {
                switch (this._operator.ToUpper())
                {
                    case "IN":
                        // All IN needs at least one linked item and no item whose type is outside
                        // the list, mirroring the single-issue check.
                        q = q.Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null) && !x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && !this.configurationItemTypeIds.Contains(r.ConfigurationItem.CITypeId)));
                        break;
                    case "NOT IN":
                        // All NOT IN needs at least one linked item and some item whose type is
                        // outside the list; types {A,B} against list {A} match.
                        q = q.Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null) && x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && !this.configurationItemTypeIds.Contains(r.ConfigurationItem.CITypeId)));
                        break;
                }
            }

            return q;
        }

        /// <summary>
        /// Narrows q to issues for which the condition is false, by swapping the IN and NOT IN
        /// filters of GetDataQueryOnTrue within each mode.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            //a
            if (this.leftOperandValue.Contains("IssueConfigurationItems.Any.CITypeId"))
            {
                switch (this._operator.ToUpper())
                {
                    case "IN":
                        q = q.Where(i => !i.IssueRelationIssue.Any(x => x.ConfigurationItemId != null && this.configurationItemTypeIds.Contains(x.ConfigurationItem.CITypeId)));
                        break;

                    case "NOT IN":
                        q = q.Where(i => i.IssueRelationIssue.Any(x => x.ConfigurationItemId != null && this.configurationItemTypeIds.Contains(x.ConfigurationItem.CITypeId)));
                        break;
                }
            }

            //b
            if (this.leftOperandValue.Contains("IssueConfigurationItems.All.CITypeId"))
            {
                switch (this._operator.ToUpper())
                {
                    case "IN":
                        q = q.Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null) && x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && !this.configurationItemTypeIds.Contains(r.ConfigurationItem.CITypeId)));
                        break;
                    case "NOT IN":
                        q = q.Where(x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null) &&  !x.IssueRelationIssue.Any(r => r.ConfigurationItemId != null && !this.configurationItemTypeIds.Contains(r.ConfigurationItem.CITypeId)));
                        break;
                }
            }

            return q;
        }
    }
}
