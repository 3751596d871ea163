/*
 * Tests whether an issue's status id is in, or not in, a configured set of ids, both in memory for
 * a single issue and as a query filter over issues. The params class reads the id list from the
 * JSON right operand. The condition takes the status from the issue object and falls back to the
 * repository only for a saved issue without one. An issue with no status matches neither the true
 * nor the false form.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueStatusConditionParams : ConditionParams
    {
        public List<Guid> IssueStatusIds { get; set; }

        public IssueStatusConditionParams() { }

        public IssueStatusConditionParams(ConditionParams c): base(c) 
        {
            // Deserializes the whole right operand as this type and keeps only its IssueStatusIds,
            // so the operand must be a JSON object with that property.
            IssueStatusIds = JsonConvert.DeserializeObject<IssueStatusConditionParams>(c.RightOperandValue).IssueStatusIds;
        }
    }

    public class IssueStatusCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        public List<Guid> issueStatusIds { get; private set; }

        public IssueStatusCondition(Issue issue, IssueStatusConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            issueStatusIds = _params.IssueStatusIds;
        }

        public bool CheckCondition()
        {
            // Blocks on the async check so synchronous callers get the same result.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Checks if the condition is true
        /// </summary>
        /// <returns>bool value which indicates if the condition is true</returns>
        public async Task<bool> CheckConditionAsync()
        {
            Guid? issueStatusId = null;
            // For an unsaved issue the object is the only source, and its status may be null.
            if (issue.Id == default)
            {
                issueStatusId = issue.IssueStatusId;
            }
            else //Issue has existed
            {
                // For a saved issue the status on the object takes precedence, and the repository
                // is read only when it is null.
                if (issue.IssueStatusId != null)
                    issueStatusId = issue.IssueStatusId;
                else
                    issueStatusId = await context.IssueRepository.GetIssueStatusId(issue.Id);
            }
            // A missing status makes both IN and NOT IN false.
            if (issueStatusId == null)
                return false;

            if (_operator.ToUpper() == "IN")
            {
                return issueStatusIds.Contains(issueStatusId.Value);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !issueStatusIds.Contains(issueStatusId.Value);
            }

            // Any other operator gives false, and ToUpper makes the comparison case-insensitive.
            return false;
        }

        /// <summary>
        /// Rows with a null status are excluded in both branches, as in the in-memory check, and an
        /// unknown operator returns q unchanged.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => x.IssueStatusId != null && issueStatusIds.Contains(x.IssueStatusId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.IssueStatusId != null && !issueStatusIds.Contains(x.IssueStatusId.Value));
            }

            return q;
        }

        /// <summary>
        /// Swaps the two filters but still excludes a null status, so such an issue appears in
        /// neither the true nor the false result.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => x.IssueStatusId != null && !issueStatusIds.Contains(x.IssueStatusId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.IssueStatusId != null && issueStatusIds.Contains(x.IssueStatusId.Value));
            }

            return q;
        }
    }
}
