/*
 * Checks whether the type of an issue's most recent comment is, or is not, among a configured list
 * of comment type ids. The operator picks the test and is compared case-insensitively. An issue
 * without comments fails.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class IssueLastCommentTypeCondition : IssueCondition, ISubjectCondition
{
	private readonly DAOContext context;
	private IssueLastCommentTypeConditionParams _params;

    public IssueLastCommentTypeCondition(
			Issue issue, 
			IssueLastCommentTypeConditionParams _params, 
			DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
    {
        this.context = context;
		this._params = _params;
    }

    public bool CheckCondition()
    {
        return this.CheckConditionAsync().GetAwaiter().GetResult();
    }

    public async Task<bool> CheckConditionAsync()
    {
		var issueCommentTypeId = await context.IssueCommentRepository.GetLastIssueCommentTypeId(this.issue.Id);
		if(!issueCommentTypeId.HasValue) return false;

		// For example, a last comment type that is in the list gives true under IN and false under
		// NOT IN; any other operator gives false.
		if(_operator.ToUpper() is "IN")
			return _params.IssueCommentTypeIds.Contains(issueCommentTypeId.Value);
		return _operator.ToUpper() is "NOT IN" && !_params.IssueCommentTypeIds.Contains(issueCommentTypeId.Value);
    }
}
