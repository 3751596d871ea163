/*
 * Removes every observer group linked to an issue and then queues the issue through
 * IssueUserAccessService. Relations are read without tracking and removed one at a time. Each
 * removal is committed on its own, and a history entry is written only when that commit saved
 * something. The queue call runs once after the loop, even when the issue had no observer groups.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class RemoveObserverGroupFromIssueAction : IssueAction, IRuleAction
{

    /// <summary>
    /// Used only to build IssueHistoryService when a removal is recorded.
    /// </summary>
    private readonly ICallingUserService userService;
    public bool IsQueuable { get; set; }

    public Task AddToQueueAsync()
    {
        return null; //No implementiran
    }

    public RemoveObserverGroupFromIssueAction(Guid issueId, RemoveObserverGroupFromIssueActionParams _params, DAOContext context, ICallingUserService userService, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null)
        :base(issueId, actionId, ruleId, workflowNodeId, context)
    {            
        this.userService = userService;            
    }

    public async Task DoActionAsync()
    {           
        // The issue is loaded first, so an unknown ID throws HttpNotFoundException before any
        // relation is touched.
        var issue = (await context.IssueRepository.GetAsync(issueId)).Data.FirstOrDefault();

        if (issue == null)
            throw new HttpNotFoundException($"Issue with ID {issueId} does not exist!");

        var issueRelations = await context.IssueRelationRepository.GetAllObserverGroupssOfIssueAsNoTracking([issueId]);

        foreach (var issueRelation in issueRelations)
        {
            // The group is read before its relation is removed, so its ID and name are still there
            // for the history entry; a relation with no UserGroupId makes .Value throw
            // InvalidOperationException.
            var observerGroup = (await context.UserGroupRepository.GetAsNoTrakckingAsync(issueRelation.UserGroupId!.Value)).Data.FirstOrDefault();

            await context.IssueRelationRepository.RemoveAsync(issueRelation.Id); //brišem vezu između issue-a i user grupe

            // A history entry is written only when CommitAsync reports a non-zero count, so a
            // removal that saved nothing leaves no history.
            if (await context.CommitAsync() != 0)
            {
                //spremam promjene na issue-u u issueHistory
                var issueHistoryService = new IssueHistoryService(context, userService, null);
                // Records a Delete of the IssueObserverGroup attribute, tagged with the rule,
                // action and workflow node IDs; if the group lookup found nothing, the ID and name
                // passed are null.
                var issuehistoryDO = await issueHistoryService.PrepareIssueHistoryDO(issue.Id, SystemAttributeCode.IssueObserverGroup, observerGroup?.Id, observerGroup?.Name, null, null, AttributeChangeType.Delete, ruleActionId, ruleId, workflowNodeId);
                await context.IssueHistoryRepository.AddAsync(issuehistoryDO);
                await context.CommitAsync();               
            }
        }

        await new IssueUserAccessService(context).AddIssueToQueue(issue.Id);
    }
}
