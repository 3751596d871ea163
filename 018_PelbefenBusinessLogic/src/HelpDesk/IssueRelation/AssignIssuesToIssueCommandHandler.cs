/*
 * Links child issues to a help desk issue, in either parent or child direction, records each link
 * in the issue's history and fires the matching rules. Handle checks access, existence and the
 * closed or confirmed state of the main issue. For each child it then checks existence, access,
 * that it is not the same issue, and that no relation exists in either direction within the
 * context. Creation then runs per child. Each relation and history entry is committed separately,
 * and rules run only when that commit saved rows. A failure at a later child therefore leaves
 * earlier links saved.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation
{
    /// <summary>
    /// Handles AssignIssuesToIssueCommand by creating parent–child IssueRelation rows.
    /// </summary>
    public class AssignIssuesToIssueCommandHandler
         : CreateCommandHandler<AssignIssuesToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>
    {
        private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly BusinessLogic.Core.Services.DataPermissionService dataPermissionService;

        public AssignIssuesToIssueCommandHandler(
          DAOContext context,
          IMapper mapper, IServiceProvider serviceProvider, BusinessLogic.Core.Services.DataPermissionService dataPermissionService)
          : base(context, mapper, serviceProvider)
        {
            // The calling user service and localizer are resolved from the service provider, which
            // is also handed to the base class for the rules invoker.
            callingUserService = serviceProvider.GetService<ICallingUserService>();
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.dataPermissionService = dataPermissionService;
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }
        public async override Task<ICommandResult> Handle(AssignIssuesToIssueCommand request, CancellationToken cancellationToken)
        {
            var hasPermission = await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId);
            if (!hasPermission)
                return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.Forbidden);

            // On success the result returns the main issue ID.
            var result = new BusinessLogic.Common.Commands.CommandResult(request.IssueId);
            var issueExist = await _context.IssueRepository.ExistsIssue(request.IssueId);
            if (!issueExist)
            {
                return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.NotFound, localizer["Issue does not exist!"].Value);
            }
            if (await _context.IssueRepository.IsIssueClosedOrConfirmed(request.IssueId))
            {
                return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.Conflict, localizer["Ticket is already closed and/or confirmed!"].Value);
            }

            foreach (var childIssue in request.ChildIsssueIds)
            {
                var childIssueExist = await _context.IssueRepository.ExistsIssue(childIssue);
                if (!childIssueExist)
                {
                    return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.NotFound, localizer["Child issue does not exist!"].Value);
                }
                // Child access is checked only after its existence check has passed, so a missing
                // child returns NotFound rather than Forbidden.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, childIssue))
                {
                    return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.Forbidden);
                }
                if (request.IssueId == childIssue)
                {
                    return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.Conflict, localizer["It is not possible to assign the same issue as a child issue!"].Value);
                }
                // Both directions are checked within the relation context, so A→B and B→A cannot
                // both be created there.
                if (_context.IssueRelationRepository.ExistsIssueParentRelation(childIssue, request.IssueId, request.RelationContextId) ||
                    _context.IssueRelationRepository.ExistsIssueParentRelation(request.IssueId, childIssue, request.RelationContextId))
                {
                    return new BusinessLogic.Common.Commands.CommandResult(ResultStatus.Conflict, localizer["Relation between issues is already exist!"].Value);
                }
            }

            foreach (var childIssue in request.ChildIsssueIds)
            {
                // With AddAsParent, the main issue becomes the child and each listed issue becomes
                // its parent. For example, issue 10 with listed issue 20 gives IssueId 10 and
                // ParentIssueId 20. Without the flag, it gives IssueId 20 and ParentIssueId 10.
                var issueRelation = new Domain.Entities.HelpDesk.IssueRelation()
                {
                    Id = Guid.NewGuid(),
                    IssueId = request.AddAsParent ? request.IssueId : childIssue,
                    ParentIssueId = request.AddAsParent ? childIssue : request.IssueId,
                    IssueRelationContextId = request.RelationContextId,
                    DralaDexId = this._context.DralaDexId,
                    CreatedDate = DateTime.UtcNow
                };
                await GetCRUDDAORepository().AddAsync(issueRelation);

                // The listed issue's type picks the history attribute: IssueIssue for an incident,
                // IssueTask for any other type.
                var issueType = await this._context.IssueRepository.GetIssueTypeSystemCode(childIssue);
                var childIssueNumber = await this._context.IssueRepository.GetIssueNumber(childIssue, _context.UserLanguage);
                // History is always written on the main issue, whichever direction the relation
                // takes.
                var issueHistory = await new BusinessLogic.Services.HelpDesk.Issues.IssueHistoryService(_context, callingUserService).PrepareIssueHistoryDO(request.IssueId,
                    issueType == Shared.IssueTypeCode.Incident ? SystemAttributeCode.IssueIssue : SystemAttributeCode.IssueTask, null, null, childIssue, childIssueNumber, AttributeChangeType.Update);
                await _context.IssueHistoryRepository.AddAsync(issueHistory);

                // Committing inside the loop saves each child's relation and history before its
                // rules run.
                var count = await this._context.CommitAsync();
                if (count > 0)
                {
                    // Rules fire for the parent side and then the child side of the new relation.
                    // Both IDs come from the relation itself, so they follow the AddAsParent
                    // direction.
                    await new RulesInvoker(EventType.AddedSubIssueToIssue, new Issue() { Id = issueRelation.ParentIssueId.Value }, _context, serviceProvider).Invoke();
                    await new RulesInvoker(EventType.AddedParentIssueToIssue, new Issue() { Id = issueRelation.IssueId.Value }, _context, serviceProvider).Invoke();

                    // The task rule fires only when the listed issue is a Task, and always targets
                    // the main issue.
                    if (issueType == Shared.IssueTypeCode.Task)
                        await new RulesInvoker(EventType.AddedTaskToIssue, new Issue() { Id = request.IssueId }, _context, serviceProvider).Invoke();
                }
            }
            return result;
        }
    }
}
