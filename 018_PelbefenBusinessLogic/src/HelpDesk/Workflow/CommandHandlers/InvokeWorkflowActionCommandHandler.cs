/*
 * Runs a stage action on an issue for the calling user after a permission check. Handle checks
 * read access to the issue and whether the action is assigned to the user. It then loads the issue
 * without tracking and hands it, the context and the service provider to WorkflowAutomator, which
 * invokes the action.
 */
#nullable enable

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers;

using Domain.Entities.HelpDdesk;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using DataAccess.Core.Context;
using Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;

public class InvokeWorkflowActionCommandHandler : IRequestHandler<InvokeWorkflowActionCommand, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;
    private readonly IServiceProvider serviceProvider;
    private readonly DataPermissionService dataPermissionService;

    public InvokeWorkflowActionCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
    {
        this.context = context;
        this.userService = serviceProvider.GetService<ICallingUserService>();
        this.serviceProvider = serviceProvider;
        this.dataPermissionService = dataPermissionService;
    }

    public async Task<ICommandResult> Handle(InvokeWorkflowActionCommand request, CancellationToken cancellationToken)
    {
        // A bare Issue holding only the id is enough for the permission check; the full record is
        // loaded later.
        Issue issue = new Issue { Id = request.IssueId };
        var accessToIssue = await this.dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Read);
        bool allowedToInvokeAction = await this.context.IssueWorkflowStageActionRepository.AssignedToPerson(request.ActionId, this.userService.UserId, this.userService.UserIsAgent());

        // Either read access to the issue or assignment of the action to the user is enough;
        // Unauthorized is returned only when both are false.
        if (!accessToIssue && !allowedToInvokeAction)
        {
            return new CommandResult(ResultStatus.Unauthorized);
        }

        var issueResult = await this.context.IssueRepository.GetAsNoTrackingAsync(request.IssueId);
        var issueInstance = issueResult.Data.FirstOrDefault();
        WorkflowAutomator workflowAutomator = new WorkflowAutomator(issueInstance, this.context, this.serviceProvider);
        await workflowAutomator.AutomateInvokeStageAction(request.ActionId);
        // OK is returned whenever AutomateInvokeStageAction completes; its own outcome is not
        // inspected here.
        return new CommandResult()
        {
            CommandStatus = ResultStatus.OK
        };
    }
}
