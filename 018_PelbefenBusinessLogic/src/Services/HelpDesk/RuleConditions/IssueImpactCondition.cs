/*
 * Tests whether an issue's impact is in, or not in, a list of impact ids read from the rule's JSON
 * right operand. It works for a single issue or as a filter on an issue query. Operators are
 * matched case-insensitively as IN and NOT IN; anything else makes the single check false and
 * leaves the query unfiltered.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueImpactConditionParams : ConditionParams
    {
        public List<Guid> IssueImpactIds { get; set; }

        public IssueImpactConditionParams() : base() { }

        public IssueImpactConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<IssueImpactConditionParams>(c.RightOperandValue);
            this.IssueImpactIds = _params.IssueImpactIds;
        }
    }

    public class IssueImpactCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        /// <summary>
        /// Impact ids that the issue's impact is tested against, taken from the deserialized
        /// params.
        /// </summary>
        public List<Guid> issueImpactIds { get; private set; }

        public IssueImpactCondition(Issue issue, IssueImpactConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.issueImpactIds = _params.IssueImpactIds;
        }

        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            Guid? issueImpactId = null;
            // An issue with an empty id is taken as not yet stored, so its in-memory impact is
            // used instead of a repository lookup.
            if (this.issue.Id == Guid.Empty) issueImpactId = this.issue.IssueImpactId;
            else issueImpactId = await this.context.IssueRepository.GetIssueImpactId(this.issue.Id);

            // An issue with no impact fails both IN and NOT IN.
            if (issueImpactId == null)
                return false;

            if (_operator.ToUpper() == "IN")
            {
                return this.issueImpactIds.Contains(issueImpactId.Value);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !this.issueImpactIds.Contains(issueImpactId.Value);
            }

            return false;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                // Issues without an impact are excluded here and in GetDataQueryOnFalse alike, so
                // the two filters together leave them out.
                q = q.Where(x => x.IssueImpactId != null && this.issueImpactIds.Contains(x.IssueImpactId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.IssueImpactId != null && !this.issueImpactIds.Contains(x.IssueImpactId.Value));
            }

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            // The false branch swaps the membership tests, so for IN it keeps issues whose impact
            // is outside the list.
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => x.IssueImpactId != null && !this.issueImpactIds.Contains(x.IssueImpactId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.IssueImpactId != null && this.issueImpactIds.Contains(x.IssueImpactId.Value));
            }

            return q;
        }
    }
}
