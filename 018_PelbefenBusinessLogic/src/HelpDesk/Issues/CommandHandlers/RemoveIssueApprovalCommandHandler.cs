/*
 * Deletes an issue approval after checking that the caller may read the approval's issue. An
 * approval with no issue is simply removed and committed. Otherwise a Delete history entry is
 * built from the approver's name, and it is committed in one step with the removal. The issue is
 * then reloaded, and workflow automation, the RemovedIssueApproval rules and the issue access
 * queue run in that order. An id that matches no approval returns the same result and changes
 * nothing.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    /// <summary>
    /// Handle is fully overridden and builds its own delete flow; GetCRUDDAORepository still gives
    /// the base class its repository.
    /// </summary>
    public class RemoveIssueApprovalCommandHandler : DeleteCommandHandler<RemoveIssueApprovalCommand, IssueApproval>
    {
        private readonly DataPermissionService dataPermissionService;
        private readonly ICallingUserService callingUserService;

        public RemoveIssueApprovalCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            this.dataPermissionService = dataPermissionService;
            // The calling user service is resolved once, at construction, and later passed to
            // IssueHistoryService.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
        }
        protected override ICRUDDAORepository<IssueApproval> GetCRUDDAORepository()
        {
            return _context.IssueApprovalRepository;
        }
        public override async Task<ICommandResult> Handle(RemoveIssueApprovalCommand request, CancellationToken cancellationToken)
        {
            // The result is created first with the requested id, so every path that is not
            // forbidden returns it, including a lookup that finds nothing.
            var result = new CommandResult(request.IssueApprovalId);
            DataAccessResult<IssueApproval> response = await _context.IssueApprovalRepository.GetAsync(request.IssueApprovalId);
            IssueApproval issueApproval = response.Data.FirstOrDefault();

            if (issueApproval != null)
            {
                // The read-access check applies only to approvals tied to an issue, so detached
                // approvals skip it.
                if (issueApproval.IssueId != null &&
                    !await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, issueApproval.IssueId.Value, AccessLevel.Read))
                {
                    return new CommandResult(Utilities.ResultStatus.Forbidden);
                }

                // A detached approval has no issue to log history against or to run workflow and
                // rules on, so it is removed and committed straight away.
                if (issueApproval.IssueId == null)
                {
                    await _context.IssueApprovalRepository.RemoveAsync(issueApproval.Id);
                    await _context.CommitAsync();
                    return result;
                }

                // The approver is loaded without change tracking, only to supply FullName to the
                // history entry.
                var ap = await _context.PersonDAORepository.GetAsNoTrackingAsync(issueApproval.ApprovalById);
                var person = ap.Data.FirstOrDefault();
                var issueHistoryService = new IssueHistoryService(_context, callingUserService, null);
                // The entry records a Delete change of the IssueApproval attribute on the
                // approval's issue, with the approver's id and full name; the two nulls are passed
                // as they stand.
                var issueHistory = await issueHistoryService.PrepareIssueHistoryDO(
                    issueApproval.IssueId.Value,
                    SystemAttributeCode.IssueApproval,
                    issueApproval.ApprovalById,
                    person.FullName,
                    null,
                    null,
                    Shared.AttributeChangeType.Delete);

                // Removal and the history insert share one CommitAsync, so they are saved
                // together.
                await _context.IssueApprovalRepository.RemoveAsync(issueApproval.Id);
                await _context.IssueHistoryRepository.AddAsync(issueHistory);
                await _context.CommitAsync();
                // The issue is read untracked after the commit, so the steps below start from the
                // saved state.
                var issueReponse = await _context.IssueRepository.GetAsNoTrackingAsync(issueApproval.IssueId.Value);
                var issue = issueReponse.Data.FirstOrDefault();
                var workflowAutomator = new WorkflowAutomator(issue, _context, serviceProvider);
                // Automation receives the id of the approval that was just removed.
                await workflowAutomator.AutomateApproval(issueApproval.Id);

                // Rules for RemovedIssueApproval fire only after workflow automation has finished.
                var rulesInvoker = new RulesInvoker(EventType.RemovedIssueApproval, issue, _context, serviceProvider);
                await rulesInvoker.Invoke();
                var service = new IssueUserAccessService(_context);
                // Queueing the issue in IssueUserAccessService is the last step, after automation
                // and rules.
                await service.AddIssueToQueue(issue.Id);
            }

            return result;
        }
    }
}
