/*
 * Decides whether an issue belongs to one of a configured set of project ids, by JiraProjectId,
 * under IN or NOT IN. JiraIssueProjectConditionParams pulls the ids from the JSON in
 * RightOperandValue. The async check is private, so outside code evaluates one issue through the
 * blocking CheckCondition. GetDataQueryOnTrue and GetDataQueryOnFalse narrow IssueEF queries with
 * complementary filters over rows that have a project id.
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
	public class JiraIssueProjectConditionParams : ConditionParams
	{
		public List<Guid> JiraProjectIds { get; set; }

		public JiraIssueProjectConditionParams() { }

		public JiraIssueProjectConditionParams(ConditionParams c) : base(c)
		{
			this.JiraProjectIds = JsonConvert.DeserializeObject<JiraIssueProjectConditionParams>(c.RightOperandValue).JiraProjectIds;
		}
	}
}
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class JiraIssueProjectCondition : IssueCondition, ISubjectCondition
	{
		private readonly DAOContext context;
		public List<Guid> jiraProjectIds { get; private set; }

		public JiraIssueProjectCondition(Issue issue, JiraIssueProjectConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
		{
			this.context = context;
			jiraProjectIds = _params.JiraProjectIds;
		}

		public bool CheckCondition()
		{
			// Blocks until the private async check finishes and returns its result.
			return CheckConditionAsync().ConfigureAwait(false).GetAwaiter().GetResult();
		}

		private async Task<bool> CheckConditionAsync()
		{
			Guid? jiraProjectId = null;
			// For an issue that is not yet saved (Id is Guid.Empty), only the in-memory
			// JiraProjectId exists; saved issues read it from IssueRepository.
			if (issue.Id == Guid.Empty)
			{
				jiraProjectId = issue.JiraProjectId;
			}
			else
			{
				jiraProjectId = await context.IssueRepository.GetJiraIssueProjectId(issue.Id);
			}

			// No project id means false under either operator.
			if (jiraProjectId == null)
			{
				return false;
			}
			if (_operator.ToUpper() == "IN")
			{
				return jiraProjectIds.Contains(jiraProjectId.Value);
			}
			else
			{
				return _operator.ToUpper() == "NOT IN" ? !jiraProjectIds.Contains(jiraProjectId.Value) : false;
			}
		}

		/// <summary>
		/// Under IN this keeps rows whose project is outside the list; under NOT IN, it keeps rows
		/// inside the list. Rows with a null project id are dropped in both cases, and an unknown
		/// operator leaves the query unchanged.
		/// </summary>
		public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
		{
			if (_operator.ToUpper() == "IN")
			{
				q = q.Where(x => x.JiraProjectId.HasValue && !jiraProjectIds.Contains(x.JiraProjectId.Value));
			}
			else if (_operator.ToUpper() == "NOT IN")
			{
				q = q.Where(x => x.JiraProjectId.HasValue && jiraProjectIds.Contains(x.JiraProjectId.Value));
			}

			return q;
		}

		public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
		{
			if (_operator.ToUpper() == "IN")
			{
				q = q.Where(x => x.JiraProjectId.HasValue && jiraProjectIds.Contains(x.JiraProjectId.Value));
			}
			else if (_operator.ToUpper() == "NOT IN")
			{
				q = q.Where(x => x.JiraProjectId.HasValue && !jiraProjectIds.Contains(x.JiraProjectId.Value));
			}

			return q;
		}
	}	
}
