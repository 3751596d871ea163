/*
 * Tests an issue's urgency id against a configured set with IN or NOT IN, both for a single issue
 * and as filters on an IssueEF query. IssueUrgencyConditionParams unpacks the id list from the
 * JSON in RightOperandValue, and IssueUrgencyCondition receives it together with the operator and
 * left operand. CheckConditionAsync reads the urgency from memory for unsaved issues and from the
 * repository otherwise. The two query methods build opposite filters.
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
	public class IssueUrgencyConditionParams : ConditionParams
	{
		public List<Guid> IssueUrgencyIds { get; set; }
		
		public IssueUrgencyConditionParams() { }
		
		/// <summary>
		/// Copies the shared fields through the base constructor, then deserializes
		/// RightOperandValue as this same type, for example {"IssueUrgencyIds":[...]}, and keeps
		/// only the id list.
		/// </summary>
		public IssueUrgencyConditionParams(ConditionParams c) : base(c)
		{
			this.IssueUrgencyIds = JsonConvert.DeserializeObject<IssueUrgencyConditionParams>(c.RightOperandValue).IssueUrgencyIds;
		}
	}
}
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class IssueUrgencyCondition : IssueCondition, ISubjectCondition
	{
		private readonly DAOContext context;
		public List<Guid> issueUrgencyIds { get; private set; }
		public IssueUrgencyCondition(Issue issue, IssueUrgencyConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
		{
			this.context = context;
			issueUrgencyIds = _params.IssueUrgencyIds;
		}
		public bool CheckCondition()
		{
			return CheckConditionAsync().GetAwaiter().GetResult();
		}
		public async Task<bool> CheckConditionAsync()
		{
			Guid? issueUrgencyId = null;
			// Guid.Empty as Id means the issue has not been stored, so the value on the object is
			// the only source.
			if (issue.Id == Guid.Empty)
			{
				issueUrgencyId = issue.IssueUrgencyId;
			}
			else
			{
				issueUrgencyId = await context.IssueRepository.GetIssueUrgencyId(issue.Id);
			}

			if (issueUrgencyId == null)
			{
				return false;
			}
			// The operator is upper-cased before it is compared, so "in" and "In" also select this
			// branch; unknown operators end up false.
			if (_operator.ToUpper() == "IN")
			{
				return issueUrgencyIds.Contains(issueUrgencyId.Value);
			}
			else
			{
				return _operator.ToUpper() == "NOT IN" ? !issueUrgencyIds.Contains(issueUrgencyId.Value) : false;
			}
		}

		public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
		{
			// For unknown operators, both query methods return the query unfiltered.
			if (_operator.ToUpper() == "IN")
			{
				q = q.Where(x => x.IssueUrgencyId.HasValue && issueUrgencyIds.Contains(x.IssueUrgencyId.Value));
			}
			else if (_operator.ToUpper() == "NOT IN")
			{
				q = q.Where(x => x.IssueUrgencyId.HasValue && !issueUrgencyIds.Contains(x.IssueUrgencyId.Value));
			}

			return q;
		}
		public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
		{
			if (_operator.ToUpper() == "IN")
			{
				// Null urgency ids are excluded here too, so the true and false queries together
				// cover only issues that have an urgency.
				q = q.Where(x => x.IssueUrgencyId.HasValue && !issueUrgencyIds.Contains(x.IssueUrgencyId.Value));
			}
			else if (_operator.ToUpper() == "NOT IN")
			{
				q = q.Where(x => x.IssueUrgencyId.HasValue && issueUrgencyIds.Contains(x.IssueUrgencyId.Value));
			}

			return q;
		}
	}
}
