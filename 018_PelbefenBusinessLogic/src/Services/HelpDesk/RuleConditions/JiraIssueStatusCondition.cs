/*
 * Compares an issue's JiraIssueStatusId with a configured list of status ids under IN or NOT IN,
 * both for one issue and as IssueEF query filters. JiraIssueStatusConditionParams reads the list
 * from the JSON in RightOperandValue. A stored issue that already carries a status on the object
 * uses that value, and falls back to the repository only when it is null.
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
	public class JiraIssueStatusConditionParams : ConditionParams
	{
		public List<Guid> JiraIssueStatusIds { get; set; }
		
		public JiraIssueStatusConditionParams() { }
		
		public JiraIssueStatusConditionParams(ConditionParams c) : base(c)
		{
			this.JiraIssueStatusIds = JsonConvert.DeserializeObject<JiraIssueStatusConditionParams>(c.RightOperandValue).JiraIssueStatusIds;
		}
	}
}
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class JiraIssueStatusCondition : IssueCondition, ISubjectCondition
	{
		private readonly DAOContext context;
		public List<Guid> jiraIssueStatusIds { get; private set; }
		public JiraIssueStatusCondition(Issue issue, JiraIssueStatusConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
		{
			this.context = context;
			jiraIssueStatusIds = _params.JiraIssueStatusIds;
		}
		public bool CheckCondition()
		{
			return CheckConditionAsync().GetAwaiter().GetResult();
		}
		public async Task<bool> CheckConditionAsync()
		{
			Guid? jiraIssueStatusId = null;
			// Order of sources: an unsaved issue uses its own value, even null. A stored issue
			// uses its in-memory status when one is set, so a status changed on the object but not
			// yet saved is the one tested. Otherwise the stored status is loaded.
			if (issue.Id == Guid.Empty)
			{
				jiraIssueStatusId = issue.JiraIssueStatusId;
			}
			else if (issue.JiraIssueStatusId != null)
			{
				jiraIssueStatusId = issue.JiraIssueStatusId;
			}
			else
			{
				jiraIssueStatusId = await context.IssueRepository.GetJiraIssueStatusId(issue.Id);
			}

			if (jiraIssueStatusId == null)
			{
				// A null status, from whichever source, makes the condition false.
				return false;
			}
			if (_operator.ToUpper() == "IN")
			{
				return jiraIssueStatusIds.Contains(jiraIssueStatusId.Value);
			}
			else
			{
				// Example: with list {S1}, an issue with status S1 gives true for IN and false for
				// NOT IN; an operator other than these two gives false.
				return _operator.ToUpper() == "NOT IN" ? !jiraIssueStatusIds.Contains(jiraIssueStatusId.Value) : false;
			}
		}

		/// <summary>
		/// Builds the filter for issues the condition holds for. Rows with no status are excluded,
		/// and an unrecognised operator leaves the query unfiltered.
		/// </summary>
		public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
		{
			if (_operator.ToUpper() == "IN")
			{
				q = q.Where(x => x.JiraIssueStatusId.HasValue && jiraIssueStatusIds.Contains(x.JiraIssueStatusId.Value));
			}
			else if (_operator.ToUpper() == "NOT IN")
			{
				q = q.Where(x => x.JiraIssueStatusId.HasValue && !jiraIssueStatusIds.Contains(x.JiraIssueStatusId.Value));
			}

			return q;
		}
		public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
		{
			// Mirror of the true filter: IN keeps statuses outside the list, and NOT IN keeps
			// those inside it.
			if (_operator.ToUpper() == "IN")
			{
				q = q.Where(x => x.JiraIssueStatusId.HasValue && !jiraIssueStatusIds.Contains(x.JiraIssueStatusId.Value));
			}
			else if (_operator.ToUpper() == "NOT IN")
			{
				q = q.Where(x => x.JiraIssueStatusId.HasValue && jiraIssueStatusIds.Contains(x.JiraIssueStatusId.Value));
			}

			return q;
		}
	}
}
