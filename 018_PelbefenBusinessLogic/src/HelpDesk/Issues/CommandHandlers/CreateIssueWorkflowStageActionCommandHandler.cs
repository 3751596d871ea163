/*
 * Assigns workflow stage actions on an issue to people and user groups. Access is checked first,
 * and a caller who fails the check gets Forbidden with nothing changed. For each requested action,
 * every listed person and every listed user group gets a new assignment unless a pending
 * assignment for that exact pair already exists. Each new assignment adds an action row, queues
 * the issue, writes a history entry, commits, and fires the AddedNewIssueWorkflowStageAction
 * rules. After all the loops, the stage-level rule event fires once and an update notification
 * goes out for the issue.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class CreateIssueWorkflowStageActionCommandHandler : IRequestHandler<CreateIssueWorkflowStageActionCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Gates the whole command on the caller's access to the issue.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;
        /// <summary>
        /// Receives the single update notification sent at the end of Handle.
        /// </summary>
        private readonly IItemChangeHubService itemChangeHub;

        public CreateIssueWorkflowStageActionCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
            // GetService<T> returns null when the service isn't registered.
            this.itemChangeHub = serviceProvider.GetService<IItemChangeHubService>();
        }

        public async Task<ICommandResult> Handle(CreateIssueWorkflowStageActionCommand request, CancellationToken cancellationToken)
        {
            // Called without an access level, unlike the external key query, which passes
            // AccessLevel.Read.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // The pending assignments are loaded once, before the loops, and are not reloaded
            // while the loops run.
            var pendingIssueActions = await context.IssueWorkflowStageActionRepository.GetPendingForIssue(request.IssueId);

            foreach (var actionId in request.ActionIds)
            {
                // The action is fetched once per action id. Its NameWithStage is used in every
                // history entry written for that action.
                var action = await context.WorkflowStageActionRepository.GetByActionId(actionId);

                // A null PersonIds list skips person assignments entirely, and the user groups are
                // still processed.
                if (request.PersonIds != null)
                {
                    foreach (var personId in request.PersonIds)
                    {
                        
                        // Example: if action A is already pending for person P, a request with A
                        // and P adds no row, history entry or rule event for P.
                        if (pendingIssueActions.Any(x =>
                                x.WorkflowStageActionId == actionId && x.ToBeProcessById == personId))
                            continue;
                        
                        // When no person row is found, the history entry falls back to an empty
                        // display name.
                        var person = await context.PersonDAORepository.GetAsync(personId);

                        await AddIssueWorkflowStageAction(request.StageId, actionId, request.IssueId, personId);
                        await AddHistoryEntry(request.IssueId, personId, person.Data.FirstOrDefault()?.DisplayName ?? string.Empty, action.NameWithStage);
                        // Commits once per assignment, so each assignment and its history entry
                        // are saved before the rule event for it fires.
                        await context.CommitAsync();

                        // The rules receive a stub Issue that carries only the Id.
                        await new RulesInvoker(Shared.EventType.AddedNewIssueWorkflowStageAction,
                            new Domain.Entities.HelpDdesk.Issue() { Id = request.IssueId }, context, serviceProvider).Invoke();
                    }
                }

                if (request.UserGroupIds != null)
                {
                    foreach (var userGroupId in request.UserGroupIds)
                    {
                            // This mirrors the person check, but matches on the group field of the
                            // pending rows.
                            if (pendingIssueActions.Any(x =>
                                    x.WorkflowStageActionId == actionId && x.ToBeProcessByAnyMemberOfUserGroupId == userGroupId))
                                continue;
                            
                            var userGroup = await context.UserGroupRepository.GetAsync(userGroupId);

                            // The named groupId argument leaves personId null, which sends
                            // AddIssueWorkflowStageAction down its group branch.
                            await AddIssueWorkflowStageAction(request.StageId, actionId, request.IssueId, groupId:userGroupId);
                            await AddHistoryEntry(request.IssueId, userGroupId, userGroup.Data.FirstOrDefault()?.DisplayName ?? string.Empty, action.NameWithStage);
                            await context.CommitAsync();

                            await new RulesInvoker(Shared.EventType.AddedNewIssueWorkflowStageAction,
                                new Domain.Entities.HelpDdesk.Issue() { Id = request.IssueId }, context, serviceProvider).Invoke();
                    } 
                
                }
            }


            // Fire rule event for workflow stage recompute
            await new RulesInvoker(EventType.AddedIssueWorkflowStageActionsForStage,
                new Domain.Entities.HelpDdesk.Issue() { Id = request.IssueId }, context, serviceProvider).Invoke();

            // Sent once per request, after every commit and every rule event.
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request.IssueId, ItemChangeType.Update);

            return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK };
        }

        /// <summary>
        /// When both ids are given, the person takes precedence. When neither is given, the method
        /// returns without adding a row or queuing the issue.
        /// </summary>
        private async Task AddIssueWorkflowStageAction(Guid stageId, Guid stageActionid, Guid issueId, Guid? personId = null, Guid? groupId = null)
        {
            Guid? toBeProcessById = null;
            Guid? toBeProcessByAnyMemberOfUserGroupId = null;
            
            if (personId.HasValue)
            {
                toBeProcessById = personId.Value;
            }
            else if (groupId.HasValue)
            {
                toBeProcessByAnyMemberOfUserGroupId = groupId.Value;
            }
            else
            {
                return;
            }

            await context.IssueWorkflowStageActionRepository.AddAsync(new IssueWorkflowStageAction()
            {
                ToBeProcessById = toBeProcessById,
                ToBeProcessByAnyMemberOfUserGroupId = toBeProcessByAnyMemberOfUserGroupId,
                WorkflowStageId = stageId,
                WorkflowStageActionId = stageActionid,
                IssueId = issueId
            });

            // Runs after the row has been added but before the caller commits.
            await new IssueUserAccessService(context).AddIssueToQueue(issueId);
        }

        /// <summary>
        /// Builds the displayed value as the assignee's name followed by the action in parentheses.
        /// For example, group "Support" with action "Review" gives "Support (Review)".
        /// </summary>
        private async Task AddHistoryEntry(Guid issueId, Guid newInvokerId, string newInvokerName, string actionName)
        {
            var historyRepo = context.IssueHistoryRepository;

            var history = await new IssueHistoryService(context, callingUserService).PrepareIssueHistoryDO(
                issueId: issueId,
                systemAttributeCode: SystemAttributeCode.IssueWorkflowStageAction,
                newInvokerId: newInvokerId,
                newInvokerName: $"{newInvokerName} ({actionName})",
                changeType: Shared.AttributeChangeType.Update);

            // Only adds the history entry to the context. The caller's CommitAsync is what saves
            // it.
            await historyRepo.AddAsync(history);
        }

    }
}
