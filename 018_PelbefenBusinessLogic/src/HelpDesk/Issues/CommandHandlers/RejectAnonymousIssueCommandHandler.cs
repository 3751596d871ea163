/*
 * Rejects an anonymous issue's pending approval through a security token rather than a signed-in
 * user. It first reads the default horizon through a system-level context and, when one exists,
 * replaces the request's tenant with its id. A context for that horizon then does the token and
 * issue checks. The token must exist, be of the anonymous approval type and not be expired. The
 * linked issue must be neither confirmed nor closed, and its approval neither canceled nor already
 * decided. Only then does the workflow automator record the rejection.
 */
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class RejectAnonymousIssueCommandHandler : IRequestHandler<RejectAnonymousIssueCommand, ICommandResult>
    {
        private readonly IStringLocalizer<RejectAnonymousIssueCommandHandler> localizer;
        private readonly DAOContextFactory contextFactory;
        private readonly IServiceProvider serviceProvider;

        public RejectAnonymousIssueCommandHandler(
            IStringLocalizer<RejectAnonymousIssueCommandHandler> localizer,
            DAOContextFactory contextFactory,
            IServiceProvider serviceProvider)
        {
            this.localizer = localizer;
            this.contextFactory = contextFactory;
            this.serviceProvider = serviceProvider;
        }

        public async Task<ICommandResult> Handle(RejectAnonymousIssueCommand request, CancellationToken cancellationToken)
        {
            using (var systemContext = contextFactory.CreateContextForSystem())
            {
                // The system context is disposed before the horizon context is created; only the
                // horizon id carries over.
                var activeHorizon = await systemContext.DralaDexRepository.GetDefaultAsync();
                if (activeHorizon != null)
                {
                    request.TenantId = activeHorizon.Id;
                }
            }

            using (var context = contextFactory.CreateContextForHorizon(request.TenantId!.Value))
            {
                var token = await context.SecurityTokenRepository.GetTokeByValueAsNoTracking(request.Token);

                // A wrong token type gives the same NotFound as an unknown token.
                if (token == null || token.TokenType != SecurityTokenType.AnonymousIssueApproval)
                {
                    return new CommandResult { CommandStatus = ResultStatus.NotFound };
                }

                // Expiry is compared against UTC now, so ExpirationDate is treated as a UTC time.
                if (token.ExpirationDate < DateTime.UtcNow)
                {
                    return new CommandResult(ResultStatus.Gone, "Token expired!");
                }

                var issueId = await context.IssueApprovalRepository.GetIssueIdByToken(token.Id);
                // The issue is read without tracking; any change to it is left to the workflow
                // automator.
                var result = await context.IssueRepository.GetAsNoTrackingAsync(issueId!.Value);

                var issue = result.Data.FirstOrDefault()!;

                if (issue.IsConfirmed())
                {
                    // The localized text's {0} placeholder is filled with the issue number by
                    // plain string replacement, not composite formatting.
                    return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
                }

                if (issue.IsClosed())
                {
                    return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
                }

                var approvalId = await context.IssueApprovalRepository.GetApprovalIdByToken(token.Id);

                if (await context.IssueApprovalRepository.IsApprovalCanceled(approvalId!.Value))
                {
                    return new CommandResult { CommandStatus = ResultStatus.NotFound };
                }

                // A null result means the approval is still undecided; true means already approved
                // and false already rejected, both answered with Gone.
                var result1 = await context.IssueApprovalRepository.GetApprovalResult(approvalId!.Value);

                if (result1 != null)
                {
                    if (result1 == true)
                    {
                        return new CommandResult(ResultStatus.Gone, localizer["Acceptance has already been confirmed"].Value);
                    }
                    else
                    {
                        return new CommandResult(ResultStatus.Gone, localizer["Acceptance has already been rejected"].Value);
                    }
                }

                var automator = new WorkflowAutomator(issue, context, this.serviceProvider);
                // Passing false makes the automator record a rejection.
                await automator.AutomateApproval(approvalId.Value, false);
            }

            return new CommandResult { CommandStatus = ResultStatus.OK };
        }
    }
}
