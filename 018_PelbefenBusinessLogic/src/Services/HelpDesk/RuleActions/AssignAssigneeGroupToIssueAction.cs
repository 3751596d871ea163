/*
 * Sets or clears a ticket's assignee group as a rule action and, if the saved change affects rows,
 * records history, may fire update rules and rebinds SLAs. DoActionAsync takes the new group from
 * the first source that is set: an explicit id, then a group mask, then groups linked to the
 * ticket's configuration items through the given relation types. The private helper serves only
 * that last source.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AssignAssigneeGroupToIssueAction : IssueAction, IRuleAction
{
    protected AssignAssigneeGroupToIssueActionParams _params { get; private set; }
    private readonly ICallingUserService callingUserService;
	private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// When false, a saved change skips the UpdateIssue rules, but history and SLA binding still
    /// run.
    /// </summary>
    private readonly bool triggerRuleEvent;
    public bool IsQueuable { get; set; }
    public Task AddToQueueAsync()
    {
        return null;
    }
    public AssignAssigneeGroupToIssueAction(Guid issueId, AssignAssigneeGroupToIssueActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, bool triggerRuleEvent = true, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) 
        : base(issueId, actionId, ruleId, workflowNodeId, context) 
    {
        this._params = _params;
        this.callingUserService = callingUserService;
		this.serviceProvider = serviceProvider;
		this.triggerRuleEvent = triggerRuleEvent;
	}

	public async Task DoActionAsync()
    {
        Issue? issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
        if (issue == null)
            throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
		// With AssignMyAssigneeGroup set, a system caller ends the action before anything is read
		// or written.
		if (_params.AssignMyAssigneeGroup && callingUserService.UserIsSystem())
			return;

        // Captured before the overwrite so the history entry can show the old id and name; the
        // name stays empty when there was no group.
        Guid? prevAssigneeGroupId = issue.AssigneeGroupId;
        string prevAssigneeGroupName = string.Empty;
        // fetch only when there's previous (because performance)
        if (prevAssigneeGroupId.HasValue)
            prevAssigneeGroupName = await context.UserGroupRepository.GetUserGroupName(prevAssigneeGroupId.Value);

        // If no source below is set, this stays null and the group is cleared, recorded in history
        // as a Delete.
        Guid? assigneeGroupId = null;
        if (_params.AssigneeGroupId != null)
        {
            assigneeGroupId = _params.AssigneeGroupId;
        }
		else if (!string.IsNullOrWhiteSpace(_params.AssigneeGroupMask))
		{
			// Only the first non-empty segment is resolved, e.g. "a;;b" splits to [a, b] and only
			// a is passed on.
			string[] maskSegments = (_params.AssigneeGroupMask??"").Split(";", StringSplitOptions.RemoveEmptyEntries);
			if (maskSegments.Any())
			{

				List<Guid> result = await new UserGroupService(context, callingUserService).GetUserGroupIdsByMask(issue.Id, maskSegments.FirstOrDefault());
				// A mask matching no group leaves the ticket unchanged rather than clearing it.
				if (!result.Any())
					return;
				assigneeGroupId = result.FirstOrDefault();
			}
		}
        else if (_params.GroupRelatedToCIRelationTypeIds != null && _params.GroupRelatedToCIRelationTypeIds.Count > 0)
        {
            // get user groups related to CI
            List<Guid> result = await GetUserGroupIdsRelatedToConfigurationItemsWithRelationTypes(_params.GroupRelatedToCIRelationTypeIds);
            assigneeGroupId = result.FirstOrDefault();
            // FirstOrDefault on an empty List<Guid> yields Guid.Empty, not null, so the Empty
            // check is what catches "no related group".
            if (!assigneeGroupId.HasValue || assigneeGroupId.Value == default(Guid))
                return;
		}

		issue.AssigneeGroupId = assigneeGroupId;
        // The CommitAsync below returns the affected row count; zero skips history, rules and SLA
        // binding.
        await context.IssueRepository.EditIssueAssigneeGroup(issueId, issue.AssigneeGroupId);

        // prepare history only when something was changed
        if (await context.CommitAsync() != 0)
        {
            string currentAssigneeGroupName = await context.UserGroupRepository.GetUserGroupName(assigneeGroupId.GetValueOrDefault());

            IssueHistory ih = await new IssueHistoryService(context, callingUserService)
                .PrepareIssueHistoryDO(issue.Id, SystemAttributeCode.IssueAssigneeGroup, prevAssigneeGroupId, prevAssigneeGroupName, assigneeGroupId, currentAssigneeGroupName, issue.AssigneeGroupId == null ? AttributeChangeType.Delete : AttributeChangeType.Update, ruleActionId, ruleId, workflowNodeId);
            await context.IssueHistoryRepository.AddAsync(ih);
            await context.CommitAsync();

			// Clearing the group does not raise UpdateIssue rules.
			if (issue.AssigneeGroupId.HasValue && triggerRuleEvent)
				await new RulesInvoker(EventType.UpdateIssue, new Issue(issue.Id), context, serviceProvider).Invoke();

			await new SLABinder(issue.Id, context, callingUserService, serviceProvider).Bind();
        }
	}
    /// <summary>
    /// Collects the user groups related to the ticket's configuration items through any of the given relation types
    /// </summary>
    private async Task<List<Guid>> GetUserGroupIdsRelatedToConfigurationItemsWithRelationTypes(List<Guid>relationTypeIds)
    {
        List<Guid> result = new List<Guid>();
        List<Guid> relatedConfigurationItemIds = await context.IssueRepository.GetConfigurationItemIds(this.issueId);
        // Relation types form the outer loop, so groups found through the first type come first,
        // and the caller keeps only the first.
        foreach (Guid relationTypeId in relationTypeIds)
        {
            foreach (Guid relatedConfigurationItemId in relatedConfigurationItemIds)
            {
                var userGroupIds = await context.CIRelationRepository.GetUserGroupIdsRelatedToConfigurationItemWithRelationType(relatedConfigurationItemId, relationTypeId)??new List<Guid>();
				foreach (var userGroupId in userGroupIds)
                {
					// Keeps first-seen order while dropping repeats, e.g. a group reached via two
					// CIs appears once.
					if (!result.Contains(userGroupId))
					{
						result.Add(userGroupId);
					}
				}
            }
        }
        return result;
    }
}
