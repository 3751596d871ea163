/*
 * Tests whether an issue's observers include any of a configured set of person ids. The check
 * looks either at all observers or only at the last assigned one, chosen by text in the left
 * operand. The params class deserializes the person id list from the JSON in RightOperandValue,
 * and the condition keeps it together with the operator and left operand. CheckConditionAsync asks
 * the issue repository for observer data by issue id, while the two query methods filter IssueEF
 * rows through their observer-context relations. Only IN and NOT IN are acted on, compared
 * case-insensitively.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueObserverConditionParams : ConditionParams
    {
        public List<Guid> PersonIds { get; set; }

        public IssueObserverConditionParams()
        {

        }

        /// <summary>
        /// Expects RightOperandValue to be a JSON object with a PersonIds array.
        /// </summary>
        public IssueObserverConditionParams(ConditionParams c) : base(c)
        {
            this.PersonIds = JsonConvert.DeserializeObject<IssueObserverConditionParams>(c.RightOperandValue).PersonIds;
        }
    }
    public class IssueObserverCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        public List<Guid> personIds { get; set; }

        public IssueObserverCondition(Issue issue, IssueObserverConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.personIds = _params.PersonIds;
            this.context = context;
        }

        /// <summary>
        /// Tests the condition according to the assigned parameters.
        /// </summary>
        /// <returns>True if the condition is satisfied according to the assigned parameters.</returns>
        public bool CheckCondition()
        {
            // Blocks on the async check, and exceptions surface unwrapped.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            // The left operand is matched by substring, so any value containing this path takes
            // the all-observers branch, and this branch is tried before the last-assigned path.
            if (leftOperandValue.Contains("IssueObserverPersons.Any.Id"))
            {
                var list = await this.context.IssueRepository.GetObserverIds(this.issue.Id);
                // An issue with no observers fails under both operators, so NOT IN gives false
                // here rather than true.
                if (!list.Any())
                    return false;
                if (this._operator.ToUpper() == "IN")
                {
                    // True when at least one configured id is an observer. For example, ids {A,B}
                    // against observers {B,C} intersect on B, giving true.
                    return personIds.Intersect(list).Any();
                }
                else if (this._operator.ToUpper() == "NOT IN")
                {
                    return !personIds.Intersect(list).Any();
                }
            }
            else if (leftOperandValue.Contains("IssueObserverPersons.LastAssigned.Id"))
            {
                var lastId = await this.context.IssueRepository.GetLastAssignedObserverId(this.issue.Id);
                // An issue with no last-assigned observer fails the condition under both
                // operators.
                if (lastId == null)
                    return false;
                if (this._operator.ToUpper() == "IN")
                {
                    return this.personIds.Contains(lastId.Value);
                }
                if (this._operator.ToUpper() == "NOT IN")
                {
                    return !this.personIds.Contains(lastId.Value);
                }
            }
            // Reached when the left operand matches neither path, or when the operator is neither
            // IN nor NOT IN.
            return false;
        }

        /// <summary>
        /// It doesn't use algorithm, returns directly query from db
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (this._operator.ToUpper() == "IN")
            {
                // Matches issues with at least one relation whose context code is Observer and
                // whose person id is in the list. A relation with a null PersonId is compared as
                // Guid.Empty.
                q = q.Where(x => x.IssueRelationIssue.Any(x => x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer && this.personIds.Contains(x.PersonId.GetValueOrDefault())));
            }
            else if (this._operator.ToUpper() == "NOT IN")
            {
                // NOT IN keeps issues with no matching observer, including issues that have no
                // observers at all.
                q = q.Where(x => !x.IssueRelationIssue.Any(x => x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer && this.personIds.Contains(x.PersonId.GetValueOrDefault())));
            }
            return q;
        }


        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (this._operator.ToUpper() == "IN")
            {
                // For each operator the false query is the exact negation of the true query, so
                // together they cover every row.
                q = q.Where(x => !x.IssueRelationIssue.Any(x => x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer && this.personIds.Contains(x.PersonId.GetValueOrDefault())));
            }
            else if (this._operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.IssueRelationIssue.Any(x => x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer && this.personIds.Contains(x.PersonId.GetValueOrDefault())));
            }
            return q;
        }
    }
}
