/*
 * Decides whether a help-desk rule condition on an issue's author holds, and turns the same
 * condition into filters over stored issues. Both classes take an operator of "IN" or "NOT IN" (in
 * any letter case), a left operand and a right-hand list from their parameter objects, and receive
 * the issue and a DAOContext through the constructor. CheckConditionAsync tests one issue by
 * loading the author's id, user groups or cost centers through repositories. GetDataQueryOnTrue
 * and GetDataQueryOnFalse add Where clauses to an IssueEF query. Any operator or left operand not
 * handled falls through to false, or to an unchanged query.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using System.Collections.Generic;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Utilities.Extensions;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAuthorCondition : IssueCondition, ISubjectCondition
    {
        private DAOContext context;

        /// <summary>
        /// Holds person ids when the left operand is "IssueAuthor.Id" and user-group ids when it is
        /// "IssueAuthor.UserGroup.Id"; the two kinds are compared in the same way.
        /// </summary>
        public List<Guid> personIds { get; set; }

        
        public IssueAuthorCondition(Issue issue,IssueAuthorConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            personIds = _params.PersonIds;
        }

        /// <summary>
        /// Blocks on the asynchronous check, so the caller's thread waits for both repository round
        /// trips.
        /// </summary>
        public bool CheckCondition()
        {
            var task = CheckConditionAsync();
            var result = task.GetAwaiter().GetResult();
            return result;
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? authorId;

            // An empty Id takes the author from the in-memory issue; any other Id reads the author
            // through the repository.
            if(issue.Id == default(Guid))
            {
                authorId = this.issue.AuthorId;
            }
            else
            {
                authorId = await context.IssueRepository.GetIssueAuthorId(issue.Id);
            }

            // With no author, the result is false for both operators, including "NOT IN".
            if (!authorId.HasValue)
            {
                return false;
            }

            // The author's group ids are loaded before the left operand is looked at, even though
            // only the user-group branch reads them.
            var issueAuthorGroups = await context.UserGroupRepository.GetAllUserGroupIdsForUser(authorId, null, true);

            if (leftOperandValue == "IssueAuthor.Id")
            {
                if (_operator.ToUpper() == "IN" )
                {
                    return personIds.Contains(authorId.Value);
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return !personIds.Contains(authorId.Value);
                }
            }
            else if (leftOperandValue == "IssueAuthor.UserGroup.Id")
            {
                if (_operator.ToUpper() == "IN")
                {
                    // Example: personIds [G1, G2] and author groups [G2, G5] share G2, so "IN"
                    // gives true and "NOT IN" gives false.
                    return personIds.Any(x => issueAuthorGroups.Any(g => g == x) );
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return !personIds.Any(x => issueAuthorGroups.Any(g => g == x));
                }
            }

            return false;
        }

        /// <summary>
        /// Filters on the issue's AuthorId only, whatever the left operand is. Issues without an
        /// author are left out of both the true query and the false query.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
           
            if (_operator.ToUpper() == "IN")
            {

                q = q.Where(x => x.AuthorId.HasValue && personIds.Contains(x.AuthorId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {

                q = q.Where(x => x.AuthorId.HasValue && !personIds.Contains(x.AuthorId.Value));
            }

            return q;
        }
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {

                q = q.Where(x => x.AuthorId.HasValue && !personIds.Contains(x.AuthorId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {

                q = q.Where(x => x.AuthorId.HasValue && personIds.Contains(x.AuthorId.Value));
            }

            return q;
        }
    }

    /// <summary>
    /// Carries the cost-center list as a single semicolon-separated string.
    /// </summary>
    public class IssueAuthorCostCenterConditionParams : ConditionParams
    {
        public string Values { get; set; }

        public IssueAuthorCostCenterConditionParams() : base() { }
        public IssueAuthorCostCenterConditionParams(ConditionParams c) : base(c)
        {
            // Reads RightOperandValue as JSON of this same type and keeps only Values, for example
            // {"Values":"CC1;CC2"}; the other fields come from base(c).
            Values = JsonConvert.DeserializeObject<IssueAuthorCostCenterConditionParams>(c.RightOperandValue).Values;
        }
    }

    public class IssueAuthorCostCenterCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        private string Values { get; set; }

        public IssueAuthorCostCenterCondition(Issue issue, IssueAuthorCostCenterConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.Values = _params.Values;
        }

        /// <summary>
        /// Always returns false; this condition is only evaluated through CheckConditionAsync.
        /// </summary>
        public bool CheckCondition()
        {
            return false;
        }

        public async Task<bool> CheckConditionAsync()
        {
            // if query contains IssueReporterCostCenter
            if (Values.Contains("{IssueReporterCostCenter}"))
            {
                var costCenter = await context.IssueRepository.GetIssueReporterCostCenter(issue.Id);
                Values = Values.Replace("{IssueReporterCostCenter}", costCenter);
            }

            // create list from Values
            List<string> _values = Values.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();

            Guid? authorId = issue.Id == default(Guid)
                ? this.issue.AuthorId
                : await context.IssueRepository.GetIssueAuthorId(issue.Id);

            if (!authorId.HasValue)
            {
                return false;
            }
            List<string> personCostCenters = await context.PersonDAORepository.GetPersonCostCenters(authorId.Value, null);
            // An empty list ignores the operator: the condition is true only when the author also
            // has no cost centers.
            if (_values.Count == 0 && personCostCenters.Count == 0)
            {
                return true;
            }
            else if (_values.Count == 0 && personCostCenters.Count > 0)
            {
                return false;
            }

            if (_operator.ToUpper() == "IN")
            {
                // Example: author cost centers [CC2, CC9] and values [CC1, CC2] overlap on CC2, so
                // "IN" is true and "NOT IN" is false.
                return personCostCenters.Any(x => _values.Contains(x));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !personCostCenters.Any(x => _values.Contains(x));
            }

            return false;
        }
    }
}
