/*
 * Decides whether an issue's type id is in, or not in, a configured set of type ids, both for one
 * issue in memory and as a filter on an IssueEF query. The constructor takes the operator and the
 * id list from IssueTypeConditionParams. CheckCondition blocks on CheckConditionAsync. The two
 * query methods apply mirror-image filters, so the false query holds the complement only among
 * rows that have a type id.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class IssueTypeCondition : IssueCondition, ISubjectCondition
	{
		private readonly DAOContext context;
		public List<Guid> issueTypeIds { get; private set; }
		public IssueTypeCondition(Issue issue, IssueTypeConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
		{
			this.issueTypeIds = _params.IssueTypeIds;
			this.context = context;
		}
		public bool CheckCondition()
		{
			return CheckConditionAsync().GetAwaiter().GetResult();
		}
		public async Task<bool> CheckConditionAsync()
		{
			Guid? issueTypeId = null;
			// An empty Id marks an issue that is not yet stored, so its in-memory IssueTypeId is
			// used; otherwise the stored value is read through the repository.
			if (issue.Id == Guid.Empty)
			{
				issueTypeId = issue.IssueTypeId;
			}
			else
			{
				issueTypeId = await context.IssueRepository.GetIssueTypeId(issue.Id);
			}

			// A missing type id makes the condition false under both IN and NOT IN.
			if (issueTypeId == null)
			{
				return false;
			}
			if (_operator.ToUpper() == "IN")
			{
				return issueTypeIds.Contains(issueTypeId.Value);
			}
			else
			{
				// Any operator other than IN or NOT IN gives false.
				return _operator.ToUpper() == "NOT IN" ? !issueTypeIds.Contains(issueTypeId.Value) : false;
			}
		}

		public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
		{
			if (_operator.ToUpper() == "IN")
			{
				// Rows with no type id match neither the true query nor the false query.
				q = q.Where(x => x.IssueTypeId.HasValue && issueTypeIds.Contains(x.IssueTypeId.Value));
			}
			else if (_operator.ToUpper() == "NOT IN")
			{
				q = q.Where(x => x.IssueTypeId.HasValue && !issueTypeIds.Contains(x.IssueTypeId.Value));
			}

			return q;
		}
		public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
		{
			if (_operator.ToUpper() == "IN")
			{
				q = q.Where(x => x.IssueTypeId.HasValue && !issueTypeIds.Contains(x.IssueTypeId.Value));
			}
			else if (_operator.ToUpper() == "NOT IN")
			{
				q = q.Where(x => x.IssueTypeId.HasValue && issueTypeIds.Contains(x.IssueTypeId.Value));
			}

			return q;
		}
	}
}
