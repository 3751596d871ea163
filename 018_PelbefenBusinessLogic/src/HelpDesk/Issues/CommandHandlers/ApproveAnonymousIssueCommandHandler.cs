/*
 * Approves an issue through a security token for a caller who is not signed in. The tenant is
 * resolved first through a short-lived system context, and a tenant-scoped context is then opened
 * for all later reads. The token is checked for existence, type and expiry, and the linked issue
 * is refused if it is confirmed or closed. The linked approval is refused if it is canceled or
 * already decided. Only after every check passes is acceptance handed to WorkflowAutomator. The
 * tenant context is disposed in a finally block, on every path, including the early returns.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using XSystem = System.DateTime;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    /// <summary>
    /// Holds only injected services and creates its own data contexts on each call, because the
    /// tenant is not known until the request has been handled.
    /// </summary>
    public class ApproveAnonymousIssueCommandHandler : IRequestHandler<ApproveAnonymousIssueCommand, ICommandResult>
    {
        /// <summary>
        /// Opens first a system-wide context and then a tenant-scoped one; the handler owns both
        /// contexts and disposes each of them.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        private readonly IServiceProvider serviceProvider;
        private readonly IStringLocalizer<ApproveAnonymousIssueCommandHandler> localizer;

        public ApproveAnonymousIssueCommandHandler(DAOContextFactory contextFactory, ICallingUserService userService, IServiceProvider serviceProvider, IStringLocalizer<ApproveAnonymousIssueCommandHandler> localizer)
        {
            this.contextFactory = contextFactory;
            this.serviceProvider = serviceProvider;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(ApproveAnonymousIssueCommand request, CancellationToken cancellationToken)
        {
            // The system context is disposed at the end of this block, before the tenant context
            // is created.
            using (var systemContext = contextFactory.CreateContextForSystem())
            {
                // Take Tenant ID (Firm Id) from draladex repository, in which is only multitenant data
                var tenant = await systemContext.DralaDexRepository.GetDefaultAsync();

                if (tenant != null)
                {
                    // Overwritten only when a default tenant exists; otherwise the TenantId
                    // carried by the command is kept and must already have a value for the next
                    // step.
                    request.TenantId = tenant.Id;
                }
            }

            // Use immidiantly as last context is disposed
            var context = contextFactory.CreateContextForHorizon(request.TenantId.Value);

            try
            {
                var token = await context.SecurityTokenRepository.GetTokeByValueAsNoTracking(request.Token);
                // A missing token and a token of any other type both give NotFound, so a token of
                // another type cannot be used to approve.
                if (token == null || token.TokenType != SecurityTokenType.IssueApproval)
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.NotFound
                    };
                }

                // Compared with the current UTC time, so ExpirationDate is read as UTC. An expired
                // token still returns the stored result and decision date under Gone, so the
                // caller can show what was decided earlier.
                if (token.ExpirationDate < XSystem.UtcNow)
                {
                    Guid? expiredApprovalId = await context.IssueApprovalRepository
                        .GetApprovalIdByToken(token.Id);

                    var approval =
                        (await context.IssueApprovalRepository
                            .GetAsync(expiredApprovalId.Value))
                            .Data?.FirstOrDefault();

                    var returnResult = new IssueApprovalResultDto {ApprovalResult = approval.ApprovalResult, ApprovalOrRejectDate = approval.ApprovedOrRejectedDate};

                    return new CommandResult(ResultStatus.Gone, "Token expired!")
                    {
                        Data = returnResult
                    };
                }

                // The token leads to the issue through the approval record; the issue is read
                // without change tracking because it is only inspected here and passed on.
                Guid? issueId = await context.IssueApprovalRepository
                    .GetIssueIdByToken(token.Id);

                var issueResult = await context.IssueRepository.GetAsNoTrackingAsync(issueId.Value);
                Issue issue = issueResult.Data.FirstOrDefault();

                // The localized text has its {0} placeholder replaced directly; for an issue
                // numbered 1042 the message becomes "Ticket with number 1042 is already
                // confirmed!".
                if (issue.IsConfirmed())
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.Conflict,
                        Message = localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number)
                    };
                }

                if (issue.IsClosed())
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.Conflict,
                        Message = localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number)
                    };
                }

                // The token is resolved to the approval a second time, for the path where the
                // token has not expired.
                Guid? approvalId = await context.IssueApprovalRepository
                    .GetApprovalIdByToken(token.Id);

                // A canceled approval answers NotFound, which is the same answer as for an unknown
                // token.
                if (await context.IssueApprovalRepository
                    .IsApprovalCanceled(approvalId.Value))
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.NotFound
                    };
                }

                bool? approvalResult = await context.IssueApprovalRepository
                    .GetApprovalResult(approvalId.Value);

                // Null means the approval is still undecided. True or false means it was already
                // accepted or rejected, and the answer is Gone with the stored date.
                if (approvalResult != null)
                {
                    var approval =
                        (await context.IssueApprovalRepository
                            .GetAsync(approvalId.Value))
                            .Data?.FirstOrDefault();

                    var returnResult = new IssueApprovalResultDto { ApprovalResult = approvalResult, ApprovalOrRejectDate = approval.ApprovedOrRejectedDate };

                    var message = approvalResult == true
                        ? localizer["Acceptance has already been confirmed"].Value
                        : localizer["Acceptance has already been rejected"].Value;

                    return new CommandResult(ResultStatus.Gone, message)
                    {
                        Data = returnResult
                    };
                }

                // Reached only for a valid, unexpired token whose issue is open and unconfirmed
                // and whose approval is pending and not canceled; true records acceptance.
                WorkflowAutomator automator = new WorkflowAutomator(issue, context, serviceProvider);
                await automator.AutomateApproval(approvalId.Value, true);
            }
            finally
            {
                if (context != null)
                {
                    context.Dispose();
                }
            }
            // Returns OK with no data, and only after the automator call has finished without
            // throwing.
            return new CommandResult
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
