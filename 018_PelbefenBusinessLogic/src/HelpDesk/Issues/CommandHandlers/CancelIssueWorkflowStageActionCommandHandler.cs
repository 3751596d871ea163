/*
 * Cancels a single workflow stage action on an issue. It loads the action, checks that the caller
 * can read its issue, and stamps the cancel and update fields. It then adds an issue history entry
 * whose text names who was to process the action, built by GetActionInvoker, together with the
 * action's stage name. The edit and the history entry are committed together; only after that
 * commit is the item-change hub notified and the issue passed to
 * IssueUserAccessService.AddIssueToQueue.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers;

public class CancelIssueWorkflowStageActionCommandHandler : UpdateCommandHandler<CancelIssueWorkflowStageActionCommand, IssueWorkflowStageAction>
{
    private readonly ICallingUserService _callingUserService;
    private readonly IServiceProvider serviceProvider;
    private readonly DataPermissionService dataPermissionService;
    private readonly IItemChangeHubService itemChangeHub;

    public CancelIssueWorkflowStageActionCommandHandler(
        DAOContext context,
        ICallingUserService callingUserService,
        DataPermissionService dataPermissionService,
        IServiceProvider serviceProvider,
        IMapper mapper) : base(context, mapper)
    {
        _callingUserService = callingUserService;
        this.dataPermissionService = dataPermissionService;
        this.serviceProvider = serviceProvider;
        // The hub is resolved from the provider once, when the handler is constructed, rather than
        // being taken as a constructor parameter.
        itemChangeHub = serviceProvider.GetService<IItemChangeHubService>();
    }

    protected override ICRUDDAORepository<IssueWorkflowStageAction> GetCRUDDAORepository()
    {
        return _context.IssueWorkflowStageActionRepository;
    }

    public override async Task<ICommandResult> Handle(CancelIssueWorkflowStageActionCommand request, CancellationToken cancellationToken)
    {
        // The result carries the requested id, so a missing action returns the same result as a
        // successful cancel.
        var result = new CommandResult(request.IssueWorkflowStageActionId);

        var IssueWorkflowStageActionDAO = await _context.IssueWorkflowStageActionRepository.GetAsync(request.IssueWorkflowStageActionId);
        IssueWorkflowStageAction IssueWorkflowStageActionEntity = IssueWorkflowStageActionDAO.Data.FirstOrDefault();
        if (IssueWorkflowStageActionEntity == null)
        {
            return result;
        }
        // WorkflowStageActionId must have a value here; the loaded definition is used only for its
        // NameWithStage in the history text.
        WorkflowStageActionDto issueWorkflowStageAction = await _context.WorkflowStageActionRepository.GetByActionId(IssueWorkflowStageActionEntity.WorkflowStageActionId.Value);

        // Access is checked on the owning issue at Read level, not on the action itself; a null
        // IssueId is checked as Guid.Empty.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, IssueWorkflowStageActionEntity.IssueId ?? Guid.Empty, AccessLevel.Read))
        {
            return new CommandResult(ResultStatus.Forbidden);
        }

        if (IssueWorkflowStageActionEntity != null)
        {
            // The two timestamps come from separate UtcNow calls, so they can differ by a few
            // ticks.
            IssueWorkflowStageActionEntity.CanceledDate = DateTime.UtcNow;
            IssueWorkflowStageActionEntity.UpdatedDate = DateTime.UtcNow;
            IssueWorkflowStageActionEntity.UpdatedByUserId = this._callingUserService.UserId;
            // EditAsync only stages the change; nothing is saved until CommitAsync, so the edit
            // and the history row persist together or not at all.
            await _context.IssueWorkflowStageActionRepository.EditAsync(IssueWorkflowStageActionEntity);

            var actionInvoker = await GetActionInvoker(IssueWorkflowStageActionEntity);

            var issueHistoryService = new IssueHistoryService(_context, _callingUserService);

            // The entry has no old value; the new value reads like "All agents (stage action
            // name)", with the invoker text followed by NameWithStage in parentheses.
            var issueHistory = await issueHistoryService.PrepareIssueHistoryDO(
                    IssueWorkflowStageActionEntity.IssueId.Value,
                    SystemAttributeCode.IssueWorkflowStageAction,
                    null,
                    $"{actionInvoker} ({issueWorkflowStageAction.NameWithStage})"
           );

            await _context.IssueHistoryRepository.AddAsync(issueHistory);

            // If CommitAsync throws, neither the notification nor the queueing below runs.
            await _context.CommitAsync();
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, IssueWorkflowStageActionEntity.IssueId.GetValueOrDefault(), ItemChangeType.Update);
            await new IssueUserAccessService(_context).AddIssueToQueue(IssueWorkflowStageActionEntity.IssueId);
        }

        return result;
    }

    /// <summary>
    /// Picks the first assignee that is set, in this order: a person, then a user group, then any
    /// agent. It returns that assignee's display name, the fixed text "All agents", or "-" when
    /// none is set.
    /// </summary>
    private async Task<string> GetActionInvoker(IssueWorkflowStageAction stageAction)
    {
        if (stageAction.ToBeProcessById != null)
        {
            var actor = (await _context.PersonDAORepository.GetAsync(stageAction.ToBeProcessById.Value)).Data.FirstOrDefault();
            return actor.DisplayName;
        }

        if (stageAction.ToBeProcessByAnyMemberOfUserGroupId != null)
        {
            var actor = (await _context.UserGroupRepository.GetAsync(stageAction.ToBeProcessByAnyMemberOfUserGroupId.Value)).Data.FirstOrDefault();
            return actor.DisplayName;
        }

        if (stageAction.ToBeProcessByAnyAgent == true)
        {
            return "All agents";
        }

        return "-";
    }
}
