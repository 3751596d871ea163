/*
 * Rule condition on whether an issue is linked to a Jira issue. The expected answer is held as a
 * boolean in the rule's JSON right operand. The condition is evaluated for a single issue through
 * the repository or as a filter on an issue query.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueIsInJiraConditionParams : ConditionParams
    {
        public bool Value { get; set; }

        public IssueIsInJiraConditionParams() : base() { }

        public IssueIsInJiraConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<IssueIsInJiraConditionParams>(c.RightOperandValue);
            this.Value = _params.Value;
        }
    }
    public class IssueIsInJiraCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        public bool value { get; private set; }
        public string operator_ { get; private set; }

        public IssueIsInJiraCondition(Issue issue, IssueIsInJiraConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.value = _params.Value;
            this.operator_ = _params.Operator;
        }

        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            // The result is whether the linked state matches Value; operator_ is not applied.
            var jira_issue = await this.context.IssueRepository.GetJiraIssueId(this.issue.Id);

            // A null or empty Jira id counts as not linked, so with value false the condition
            // holds for unlinked issues.
            return !string.IsNullOrEmpty(jira_issue) == this.value;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            // The branch on value is chosen in memory, so the query only receives a plain
            // null-or-empty test on JiraIssueId.
            q = this.value ? q.Where(x => !string.IsNullOrEmpty(x.JiraIssueId)) : q.Where(x => string.IsNullOrEmpty(x.JiraIssueId));

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            // This is the inverse of GetDataQueryOnTrue for the same value, so the two filters
            // split issues into linked and unlinked.
            q = this.value ? q.Where(x => string.IsNullOrEmpty(x.JiraIssueId)) : q.Where(x => !string.IsNullOrEmpty(x.JiraIssueId));

            return q;
        }
    }
}
