/*
 * Rejects an approval on behalf of the calling user, addressed by the approval id in the request.
 * It refuses approvals already approved, rejected or canceled. It then resolves the issue the
 * approval belongs to, checks read access to it and refuses issues already closed or confirmed.
 * The issue is then loaded without tracking and passed with the approval id to the workflow
 * automator, which records the rejection.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class RejectIssueCommandHandler : IRequestHandler<RejectIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;

        public RejectIssueCommandHandler(
            DAOContext context,
            IServiceProvider serviceProvider,
            DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>()!;
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(RejectIssueCommand request, CancellationToken cancellationToken)
        {
            // The approval state is checked before any permission check, so a decided approval
            // reports NotFound even to a caller without access.
            if (await context.IssueApprovalRepository.IsApprovalApprovedOrRejectedOrCanceled(request.Id))
            {
                return new CommandResult(ResultStatus.NotFound, localizer["Acceptance is no longer available!"].Value);
            }

            var issueId = await context.IssueApprovalRepository.GetIssueIdByApprovalId(request.Id);

            // Access is checked by object type and id, so the issue need not be loaded yet.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, issueId!.Value, AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // One repository query covers both the closed and the confirmed state.
            if (await context.IssueRepository.IsIssueClosedOrConfirmed(issueId.Value))
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket is already closed and/or confirmed!"].Value);

            var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId.Value)).Data.FirstOrDefault()!;
            var automator = new WorkflowAutomator(issue, context, this.serviceProvider);
            // Passing false selects rejection; request.Id here is the approval id, not the issue
            // id.
            await automator.AutomateApproval(request.Id, false);

            return new CommandResult { CommandStatus = ResultStatus.OK };
        }
    }
}
