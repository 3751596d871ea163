/*
 * Checks whether an issue's work log type, held as a string attribute value, is one of a
 * configured set of work log type ids. The params class takes the ids from the JSON in
 * RightOperandValue. The condition looks up the attribute definition by its system code, finds the
 * matching value on the issue and parses it as a Guid. It extends SubjectCondition and provides no
 * query filters.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class IssueWorkLogTypeConditionParams : ConditionParams
	{
		public List<Guid> WorkLogTypeIds { get; set; }
		
		public IssueWorkLogTypeConditionParams() { }
		public IssueWorkLogTypeConditionParams(ConditionParams c) : base(c)
		{
			this.WorkLogTypeIds = JsonConvert.DeserializeObject<IssueWorkLogTypeConditionParams>(c.RightOperandValue).WorkLogTypeIds;
		}
	}
}
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
	public class IssueWorkLogTypeCondition : SubjectCondition, ISubjectCondition
	{
		private readonly DAOContext context;
		public List<Guid> WorkLogTypeIds { get; private set; }

		public IssueWorkLogTypeCondition(Issue issue, IssueWorkLogTypeConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
		{
			this.context = context;
			this.WorkLogTypeIds = _params.WorkLogTypeIds;
		}

		public bool CheckCondition()
		{
			return CheckConditionAsync().GetAwaiter().GetResult();
		}

		public async Task<bool> CheckConditionAsync()
		{
			BaseModel subject = this.subject;
			// Only an Issue subject with at least one configured id can match; anything else
			// returns false. The operator is not consulted, so this check is always plain
			// membership.
			if (subject is Issue issue && WorkLogTypeIds.Any())
			{
				var worklogTypeAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueWorkLogType);
				// A missing attribute value becomes an empty string, which fails the Guid parse
				// below and so gives false.
				var issueWorkLogTypeId = issue.AttributeValues.FirstOrDefault(a => a.AttributeId == worklogTypeAttributeId)?.StringValue ?? "";

				var validated = Guid.TryParse(issueWorkLogTypeId, out var worklogType);
				if (validated == false)
				{
					return false;
				}

				return WorkLogTypeIds.Contains(worklogType);
			}

			return false;
		}
	}
}
