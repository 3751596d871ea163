/*
 * Approves an issue approval. It first stops with NotFound if the approval has already been
 * approved, rejected or canceled. It then resolves the owning issue, requires Read access to it,
 * and returns Conflict if the issue is closed or confirmed. Only then does it load the issue
 * untracked and hand it to WorkflowAutomator to apply the approval. The checks run in this order
 * so that each lookup after the first uses the issue id the approval yields.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers.DralaDex.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class ApproveIssueCommandHandler : IRequestHandler<ApproveIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<Common.SharedResource> localizer;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;

        public ApproveIssueCommandHandler(DAOContext context, ICallingUserService userService, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            this.context = context;
            // The localizer is resolved from the service provider rather than injected, and the
            // same provider is stored for WorkflowAutomator.
            this.localizer = serviceProvider.GetService<IStringLocalizer<Common.SharedResource>>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
        }
        public async Task<ICommandResult> Handle(ApproveIssueCommand request, CancellationToken cancellationToken)
        {
            // A true result means the approval has already been decided or canceled, which is
            // answered with NotFound and a localized message.
            var checkApprovalStillAvailable = await context.IssueApprovalRepository.IsApprovalApprovedOrRejectedOrCanceled(request.Id);
            if (checkApprovalStillAvailable)
                return new CommandResult(ResultStatus.NotFound, localizer["Acceptance is no longer available!"].Value);

            var issueId = await context.IssueApprovalRepository.GetIssueIdByApprovalId(request.Id);
            // Approving requires only Read access to the issue, not a higher access level.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, issueId.Value, AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            if (await context.IssueRepository.IsIssueClosedOrConfirmed(issueId.Value))
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket is already closed and/or confirmed!"].Value);

            // The issue is loaded without change tracking, and only the first row of the result is
            // given to the automator together with the context and the provider.
            var resultIssue = await context.IssueRepository.GetAsNoTrackingAsync(issueId.Value);
            var automator = new WorkflowAutomator(resultIssue.Data.FirstOrDefault(), context, serviceProvider);
            // The approval id and true are passed so that the automator records this approval as
            // accepted.
            await automator.AutomateApproval(request.Id, true);

            return new CommandResult { CommandStatus = ResultStatus.OK };
        }
    }
}
