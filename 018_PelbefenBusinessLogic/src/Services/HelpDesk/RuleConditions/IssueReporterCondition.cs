/*
 * Checks an issue's reporter against a configured set of person ids, both in memory and as query
 * filters. CheckConditionAsync resolves the reporter id and tests membership by operator.
 * GetDataQueryOnTrue and GetDataQueryOnFalse express the same test as Where clauses over IssueEF,
 * so matching issues can be selected by the query provider. Operators are compared
 * case-insensitively through ToUpper.
 */
using Pelbefen.BusinessLogic.Extensions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueReporterConditionParams : ConditionParams
    {
        public List<Guid> PersonIds { get; set; }
        public IssueReporterConditionParams()
        {
        }

        public IssueReporterConditionParams(ConditionParams c) : base(c)
        {
            // Only PersonIds is taken from the deserialised right-operand JSON.
            IssueReporterConditionParams _p = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueReporterConditionParams>(c.RightOperandValue);

            this.PersonIds = _p.PersonIds;
        }
    }
    public class IssueReporterCondition : IssueCondition, ISubjectCondition
    {
        private DAOContext context;
        /// <summary>
        /// The list is read both by the in-memory check and inside the query expressions.
        /// </summary>
        public List<Guid> personIds { get; set; }
  
        public IssueReporterCondition(Issue issue, IssueReporterConditionParams _params, DAOContext context) :
            base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.personIds = _params.PersonIds;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? reporterId = null;

            // An issue whose Id is the default Guid supplies its own ReporterId; any other issue
            // has its reporter fetched from the repository by id.
            if (issue.Id == default(Guid))
            {
                reporterId = issue.ReporterId;
            }
            else
            {
                reporterId = await context.IssueRepository.GetIssueReporterId(issue.Id);
            }
            // No reporter gives false for both IN and NOT IN.
            if (!reporterId.HasValue)
            {
                return false;
            }

            if (this._operator.ToUpper() == "IN")
                return personIds.Contains(reporterId.Value);
            else if (this._operator.ToUpper() == "NOT IN")
                return !personIds.Contains(reporterId.Value);

            // An unrecognised operator is false.
            return false;
        }

        /// <summary>
        /// Mirrors CheckConditionAsync, so reporterless issues are excluded for both operators.
        /// With list {P}, IN keeps issues reported by P and NOT IN keeps issues with any other
        /// reporter.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (this._operator.ToUpper() == "IN")
                q = q.Where(x => x.ReporterId.HasValue && personIds.Contains(x.ReporterId.Value));
            else if (this._operator.ToUpper() == "NOT IN")
                q = q.Where(x => x.ReporterId.HasValue && !personIds.Contains(x.ReporterId.Value));

            // With an unknown operator the query is returned unfiltered.
            return q;
        }

        /// <summary>
        /// The false filter includes reporterless issues, matching the in-memory check that returns
        /// false for them.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (this._operator.ToUpper() == "IN")
                q = q.Where(x => !x.ReporterId.HasValue || !personIds.Contains(x.ReporterId.Value));
            else if (this._operator.ToUpper() == "NOT IN")
                q = q.Where(x => !x.ReporterId.HasValue || personIds.Contains(x.ReporterId.Value));

            // For a known operator this filter is the exact complement of the true filter, so the
            // two together cover every issue once.
            return q;
        }
    }
}
