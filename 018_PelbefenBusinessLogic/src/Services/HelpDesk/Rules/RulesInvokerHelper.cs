/*
 * Runs rules after an issue's status changes. It first runs UpdatedIssueStatus rules on the issue
 * itself, then UpdatedParentIssueStatus rules on each child issue, then UpdatedChildIssueStatus
 * rules on each parent issue. Each invocation is awaited in turn, and all of them share the same
 * context and service provider.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
public static class RulesInvokerHelper
{
    public static async Task UpdatedIssueStatus(Guid issueId, DAOContext context, IServiceProvider serviceProvider)
    {
        await new RulesInvoker(EventType.UpdatedIssueStatus, new Issue(issueId), context, serviceProvider).Invoke();
        var childIssueIds = await context.IssueRepository.GetAllChildIssueIds(issueId);
        // For each child, the change is to its parent's status, so its rules run under the parent
        // event type.
        foreach (var relatedIssueId in childIssueIds){
            await new RulesInvoker(EventType.UpdatedParentIssueStatus, new Issue(relatedIssueId), context, serviceProvider).Invoke();
        }

        List<Guid> parentIssues = await context.IssueRepository.GetAllParentIssueIds(issueId);
        foreach (var relatedIssueId in parentIssues){
            await new RulesInvoker(EventType.UpdatedChildIssueStatus, new Issue(relatedIssueId), context, serviceProvider).Invoke();
        }

    }
}
