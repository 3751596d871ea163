/*
 * Checks the issue's reporter organization against a configured set of organization ids, in memory
 * through CheckConditionAsync and as query filters through the two overrides. The in-memory check
 * takes the organization id from the issue object when its Id is the default Guid, and from the
 * repository otherwise. It then applies IN or NOT IN, compared case-insensitively. An issue with
 * no reporter organization is false in memory and lands only in the false filter, so for a known
 * operator the two filters split any issue set between them.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueReporterOrganizationConditionParams : ConditionParams
    {
        public List<Guid> OrganizationIds { get; set; }
        public IssueReporterOrganizationConditionParams()
        {
        }

        public IssueReporterOrganizationConditionParams(ConditionParams c) : base(c)
        {
            // Only OrganizationIds is taken from the deserialised right-operand JSON.
            IssueReporterOrganizationConditionParams _p = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueReporterOrganizationConditionParams>(c.RightOperandValue);

            this.OrganizationIds = _p.OrganizationIds;
        }

    }
    public class IssueReporterOrganizationCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        /// <summary>
        /// The list is read both by the in-memory check and inside the query expressions.
        /// </summary>
        public List<Guid> organizationIds { get; set; }

        public IssueReporterOrganizationCondition(Issue issue, IssueReporterOrganizationConditionParams _params, DAOContext context) :
            base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.organizationIds = _params.OrganizationIds;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }


        public async Task<bool> CheckConditionAsync()
        {
            Guid? reporterOrganizationId = null;

            // An issue whose Id is the default Guid supplies its own ReporterOrganizationId; any
            // other issue has it fetched from the repository by id.
            if (issue.Id == default(Guid))
            {
                reporterOrganizationId = issue.ReporterOrganizationId;
            }
            else
            {
                reporterOrganizationId = await context.IssueRepository.GetIssueReporterOrganizationId(issue.Id);
            }


            // No reporter organization gives false for both IN and NOT IN.
            if (!reporterOrganizationId.HasValue)
            {
                return false;
            }

            // With list {O1,O2}, organization O2 gives true for IN and false for NOT IN;
            // organization O3 gives the opposite.
            if (this._operator.ToUpper() == "IN")
                return organizationIds.Contains(reporterOrganizationId.Value);
            else if (this._operator.ToUpper() == "NOT IN")
                return !organizationIds.Contains(reporterOrganizationId.Value);

            // An unrecognised operator is false here, while both query overrides return q
            // unfiltered for it.
            return false;
        }

        /// <summary>
        /// Issues with no reporter organisation are excluded here and included in the false filter,
        /// mirroring the false result in memory.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (this._operator.ToUpper() == "IN")
                q = q.Where(c => c.ReporterOrganizationId.HasValue && organizationIds.Contains(c.ReporterOrganizationId.Value));
            else if (this._operator.ToUpper() == "NOT IN")
                q = q.Where(c => c.ReporterOrganizationId.HasValue && !organizationIds.Contains(c.ReporterOrganizationId.Value));

            return q;
        }

        /// <summary>
        /// Inverts the true filter, so issues with no organisation are included.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (this._operator.ToUpper() == "IN")
                q = q.Where(c => !c.ReporterOrganizationId.HasValue || !organizationIds.Contains(c.ReporterOrganizationId.Value));
            else if (this._operator.ToUpper() == "NOT IN")
                q = q.Where(c => !c.ReporterOrganizationId.HasValue || organizationIds.Contains(c.ReporterOrganizationId.Value));

            return q;
        }
    }
}
