/*
 * Decides whether an issue's mailbox configuration is or is not in a configured set of ids, both
 * for one issue and as filters on an issue query. The params class reads the id list from the JSON
 * in RightOperandValue. The condition copies that list and the operator. CheckConditionAsync then
 * compares one issue's value, while GetDataQueryOnTrue and GetDataQueryOnFalse add matching Where
 * clauses to an IssueEF query. Operators are compared case-insensitively, and only "IN" and "NOT
 * IN" are acted on.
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
    public class IssueMailBoxConfigurationConditionParams : ConditionParams
    {
        public List<Guid> MailBoxConfigurationIds { get; set; }

        public IssueMailBoxConfigurationConditionParams()
        {

        }

        /// <summary>
        /// RightOperandValue must hold a JSON object with a MailBoxConfigurationIds array. Only
        /// that list is taken from it; the other fields come from the base copy.
        /// </summary>
        public IssueMailBoxConfigurationConditionParams(ConditionParams c) : base(c)
        {
            this.MailBoxConfigurationIds = JsonConvert.DeserializeObject<IssueMailBoxConfigurationConditionParams>(c.RightOperandValue).MailBoxConfigurationIds;
        }
    }
    public class IssueMailBoxConfigurationCondition : IssueCondition, ISubjectCondition
    {
        private DAOContext context;
        public List<Guid> mailBoxConfigurationIds { get; set; }

        public IssueMailBoxConfigurationCondition(Issue issue, IssueMailBoxConfigurationConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.mailBoxConfigurationIds = _params.MailBoxConfigurationIds;
        }

        /// <summary>
        /// Tests the condition according to the assigned parameters.
        /// </summary>
        /// <returns>True if the condition is satisfied according to the assigned parameters.</returns>
        public bool CheckCondition()
        {
            // Blocks on the async check, and exceptions come out unwrapped rather than as an
            // AggregateException.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }


        public async Task<bool> CheckConditionAsync()
        {
            Guid? curVal = null;
            // An issue with an empty id, or one not found in the repository, only has its
            // in-memory value. For a stored issue the value is read from the repository, so the
            // persisted mailbox is used instead of any in-memory change.
            if (issue.Id == Guid.Empty || await context.IssueRepository.ExistsIssue(issue.Id) == false)
            {
                curVal = issue.MailBoxConfigurationId;
            }
            else
            {
                curVal = await context.IssueRepository.GetMailBoxConfigurationId(this.issue.Id);
            }
            // An issue with no mailbox configuration fails the condition under both operators,
            // including NOT IN.
            if (curVal == null)
            {
                return false;
            }
            if (this._operator.ToUpper() == "IN")
            {
                return this.mailBoxConfigurationIds.Contains(curVal.Value);
            }
            if (this._operator.ToUpper() == "NOT IN")
            {
                return !this.mailBoxConfigurationIds.Contains(curVal.Value);
            }
            // Any operator other than IN or NOT IN counts as not satisfied.
            return false;
        }



        /// <summary>
        /// It doesn't use algorithm, returns directly query from db
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (this._operator.ToUpper() == "IN")
            {
                // Requiring HasValue leaves out issues without a mailbox configuration, in line
                // with the false result CheckConditionAsync gives them.
                q = q.Where(c => c.MailBoxConfigurationId.HasValue && mailBoxConfigurationIds.Contains(c.MailBoxConfigurationId.Value));
            }
            else if (this._operator.ToUpper() == "NOT IN")
            {
                q = q.Where(c => c.MailBoxConfigurationId.HasValue && !mailBoxConfigurationIds.Contains(c.MailBoxConfigurationId.Value));
            }
            // An unknown operator returns the query unfiltered.
            return q;
        }


        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (this._operator.ToUpper() == "IN")
            {
                // The negated filter also requires a value, so issues with no mailbox
                // configuration appear in neither the true query nor the false query.
                q = q.Where(c => c.MailBoxConfigurationId.HasValue && !mailBoxConfigurationIds.Contains(c.MailBoxConfigurationId.Value));
            }
            else if (this._operator.ToUpper() == "NOT IN")
            {
                q = q.Where(c => c.MailBoxConfigurationId.HasValue && mailBoxConfigurationIds.Contains(c.MailBoxConfigurationId.Value));
            }
            return q;
        }
    }
}
