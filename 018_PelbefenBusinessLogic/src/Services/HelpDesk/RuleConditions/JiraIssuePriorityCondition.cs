/*
 * Matches an issue's JiraIssuePriorityId against a configured list of ids using the IN or NOT IN
 * operator. JiraIssuePriorityConditionParams fills the list from the JSON in RightOperandValue and
 * passes it, with the operator, to JiraIssuePriorityCondition. The condition evaluates a single
 * issue through CheckConditionAsync, taking the value from memory for unsaved issues and from
 * IssueRepository for stored ones. It narrows IssueEF queries through GetDataQueryOnTrue and
 * GetDataQueryOnFalse.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class JiraIssuePriorityConditionParams : ConditionParams
	{
		public List<Guid> JiraIssuePriorityIds { get; set; }
		
		public JiraIssuePriorityConditionParams() { }
		
		/// <summary>
		/// The base constructor copies the common fields; RightOperandValue is then parsed as a
		/// JiraIssuePriorityConditionParams, and only its JiraIssuePriorityIds list is kept.
		/// </summary>
		public JiraIssuePriorityConditionParams(ConditionParams c) : base(c)
		{
			this.JiraIssuePriorityIds = JsonConvert.DeserializeObject<JiraIssuePriorityConditionParams>(c.RightOperandValue).JiraIssuePriorityIds;
		}
	}
}
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class JiraIssuePriorityCondition : IssueCondition, ISubjectCondition
	{
		private readonly DAOContext context;
		public List<Guid> issueJiraPriorityIds { get; private set; }
		
		public JiraIssuePriorityCondition(Issue issue, JiraIssuePriorityConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
		{
			this.context = context;
			issueJiraPriorityIds = _params.JiraIssuePriorityIds;
		}
		/// <summary>
		/// Synchronous wrapper that blocks the calling thread until the async check completes.
		/// </summary>
		public bool CheckCondition()
		{
			return CheckConditionAsync().GetAwaiter().GetResult();
		}
		public async Task<bool> CheckConditionAsync()
		{
			Guid? jiraIssuePriorityId = null;
			if (issue.Id == Guid.Empty)
			{
				jiraIssuePriorityId = issue.JiraIssuePriorityId;
			}
			else
			{
				jiraIssuePriorityId = await context.IssueRepository.GetJiraIssuePriorityId(issue.Id);
			}

			// With no priority id set, neither IN nor NOT IN can hold, so the result is false.
			if (jiraIssuePriorityId == null)
			{
				return false;
			}
			if (_operator.ToUpper() == "IN")
			{
				return issueJiraPriorityIds.Contains(jiraIssuePriorityId.Value);
			}
			else
			{
				// For example, with ids {A, B}, an issue with priority C gives true under NOT IN
				// and false under IN; any other operator gives false.
				return _operator.ToUpper() == "NOT IN" ? !issueJiraPriorityIds.Contains(jiraIssuePriorityId.Value) : false;
			}
		}
		/// <summary>
		/// Applies the filter for a true result; for an unrecognised operator the query is returned
		/// unchanged.
		/// </summary>
		public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => x.JiraIssuePriorityId.HasValue && issueJiraPriorityIds.Contains(x.JiraIssuePriorityId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.JiraIssuePriorityId.HasValue && !issueJiraPriorityIds.Contains(x.JiraIssuePriorityId.Value));
            }

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                // Negates the true filter but still requires a priority id, so rows without one
                // are in neither result.
                q = q.Where(x => x.JiraIssuePriorityId.HasValue && !issueJiraPriorityIds.Contains(x.JiraIssuePriorityId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.JiraIssuePriorityId.HasValue && issueJiraPriorityIds.Contains(x.JiraIssuePriorityId.Value));
            }

            return q;
        }
    }
}
