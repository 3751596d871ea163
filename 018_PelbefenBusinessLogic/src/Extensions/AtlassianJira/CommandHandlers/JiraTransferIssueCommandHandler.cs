/*
 * Handles a request to transfer an issue to Jira by queuing a rule action instead of doing the
 * transfer inline. It first asks the rule action queue whether a Jira transfer is already
 * scheduled for the issue, and returns Conflict if so. A second request for an issue that already
 * has a pending transfer is therefore rejected rather than queued again. Otherwise it stamps the
 * calling user onto the request, wraps the request in a JiraTransferIssueAction and enqueues it,
 * then returns OK.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.CommandHandlers;

public class JiraTransferIssueCommandHandler : IRequestHandler<JiraTransferIssueCommand, ICommandResult>
{
    private readonly ICallingUserService callingUserService;

    private readonly DAOContext context;

    private readonly IServiceProvider serviceProvider;

    public JiraTransferIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider,
        ICallingUserService callingUserService)
    {
        this.context = context;
        this.serviceProvider = serviceProvider;
        this.callingUserService = callingUserService;
    }

    public async Task<ICommandResult> Handle(JiraTransferIssueCommand request, CancellationToken cancellationToken)
    {
        var isScheduled =
            await context.RuleActionQueueRepository.IsScheduled(request.IssueId,
                RuleActionTypeEnum.JiraTransferIssue);

        if (isScheduled) return new CommandResult(ResultStatus.Conflict);

        // Set before the request is handed to the action, so the caller's user id travels with the
        // request object into the queued action.
        request.CallingUserId = callingUserService.UserId;

        // No rule or workflow node is involved, so both are null, and Guid.Empty is passed in
        // their place.
        var action = new JiraTransferIssueAction(request.IssueId, request, Guid.Empty, ruleId: null, workflowNodeId: null, context: context,
            serviceProvider: serviceProvider, callingUserService: callingUserService);

        await action.AddToQueueAsync();

        return new CommandResult(ResultStatus.OK);
    }
}
