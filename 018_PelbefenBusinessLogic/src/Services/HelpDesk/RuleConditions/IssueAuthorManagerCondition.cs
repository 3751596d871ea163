/*
 * Tests whether any of an issue author's managers appears in a configured list of person ids, and
 * builds matching filters over stored issues. The parameter class reads the ids from the rule's
 * JSON right operand. The condition loads manager ids through the person repository for a single
 * issue. In the query methods it looks at the ManagerId values on the author's OrganizationPerson
 * rows instead.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAuthorManagerConditionParams : ConditionParams
    {
        public List<Guid> PersonIds { get; set; } 
        
        public IssueAuthorManagerConditionParams() : base(){ }
        public IssueAuthorManagerConditionParams(ConditionParams c) : base(c)
        {
            // Reads RightOperandValue as JSON of this same type and keeps only PersonIds, for
            // example {"PersonIds":["…"]}; a missing list deserializes to null.
            this.PersonIds = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueAuthorManagerConditionParams>(c.RightOperandValue).PersonIds;
        }
    }

    public class IssueAuthorManagerCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        private List<Guid> PersonIds { get; set; }

        public IssueAuthorManagerCondition(Issue issue, IssueAuthorManagerConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            // A null list is replaced with an empty one so that Count and the Contains calls
            // inside queries always have a list to work on.
            this.PersonIds = _params.PersonIds ?? new List<Guid>();
        }

        public bool CheckCondition()
        {
            // Always returns false; this condition is only evaluated through CheckConditionAsync.
            return false;
        }

        public async Task<bool> CheckConditionAsync()
        {
            // The author id is always read through the repository by issue.Id, and a missing
            // author gives false for both operators.
            var authorId = await context.IssueRepository.GetIssueAuthorId(issue.Id);

            if (!authorId.HasValue)
            {
                return false;
            }

            var authorManagerIds = await context.PersonDAORepository.GetPersonManagerIds(authorId.Value, null);

            if (PersonIds == null) PersonIds = new List<Guid>();
            // An empty id list ignores the operator: the result is true only when the author has
            // no managers at all.
            if (PersonIds.Count == 0 && authorManagerIds.Count == 0)
            {
                return true;
            }
            else if (PersonIds.Count == 0 && authorManagerIds.Count > 0)
            {
                return false;
            }

            if (_operator.ToUpper() == "IN")
            {
                return authorManagerIds.Any(x => PersonIds.Contains(x));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !authorManagerIds.Any(x => PersonIds.Contains(x));
            }

            return false;
        }

        /// <summary>
        /// Author OrganizationPerson rows without a ManagerId are skipped. "IN" keeps issues where
        /// any remaining row's manager is in PersonIds, and "NOT IN" keeps all other issues; the
        /// false query is the same pair with the operators swapped.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => x.Author.OrganizationPerson.Where(o => o.ManagerId.HasValue).Any(o => PersonIds.Contains(o.ManagerId.Value)));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => !x.Author.OrganizationPerson.Where(o => o.ManagerId.HasValue).Any(o => PersonIds.Contains(o.ManagerId.Value)));
            }

            return q;
        }
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => !x.Author.OrganizationPerson.Where(o => o.ManagerId.HasValue).Any(o => PersonIds.Contains(o.ManagerId.Value)));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.Author.OrganizationPerson.Where(o => o.ManagerId.HasValue).Any(o => PersonIds.Contains(o.ManagerId.Value)));
            }

            return q;
        }
    }
}
