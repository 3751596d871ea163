/*
 * Decides whether an issue's most recent comment has an internal-entry flag equal to the
 * configured boolean. The repository is asked first for the last comment id and then for that
 * comment's flag. An issue with no comments fails the condition.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class IssueLastCommentIsInternalEntryCondition : IssueCondition, ISubjectCondition
{
    private readonly DAOContext context;

    public IssueLastCommentIsInternalEntryCondition(
			Issue issue, 
			IssueLastCommentIsInternalEntryConditionParams _params, 
			DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
	{
        this.context = context;
		this.value = _params.Value;
    }

    public bool value { get; private set; }

    /// <summary>
    /// Blocks the calling thread on the async check, for callers that need a synchronous result.
    /// </summary>
    public bool CheckCondition()
    {
        return this.CheckConditionAsync().GetAwaiter().GetResult();
    }

    public async Task<bool> CheckConditionAsync()
    {
		var id = await context.IssueCommentRepository.GetLastIssueCommentId(issue.Id);
		if (!id.HasValue) return false;
		var isInternal = await context.IssueCommentRepository.GetCommentIsInternalEntry(id.Value);
		return isInternal == value;
    }
}
