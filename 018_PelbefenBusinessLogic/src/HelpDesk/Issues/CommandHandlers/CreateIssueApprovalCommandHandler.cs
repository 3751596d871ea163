/*
 * Adds approvals to an existing issue on behalf of the calling user. It first requires write
 * access and an issue that is not closed or confirmed. It then loads the issue and its current
 * workflow stage, plus the last pending workflow approval and that approval's iteration number.
 * IssueApprovalService receives these together with the whole command serialized as JSON.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System.Diagnostics.CodeAnalysis;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers;

public class CreateIssueApprovalCommandHandler :
    IRequestHandler<CreateIssueApprovalCommand, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService callingUserService;
    private readonly IServiceProvider serviceProvider;
    private readonly DataPermissionService dataPermissionService;

    public CreateIssueApprovalCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
    {
        this.context = context;
        this.callingUserService = serviceProvider.GetService<ICallingUserService>()!;
        this.serviceProvider = serviceProvider;
        this.dataPermissionService = dataPermissionService;
    }

    public async Task<ICommandResult> Handle(CreateIssueApprovalCommand request, CancellationToken cancellationToken)
    {
        // The access check runs first, so a caller without write access gets Forbidden without any
        // issue data being read.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write))
            return new CommandResult(ResultStatus.Forbidden);

        // Closed or confirmed issues also return Forbidden, so the response does not tell the
        // caller which check failed.
        bool isIssueClosed = await context.IssueRepository.IsIssueClosedOrConfirmed(request.IssueId);
        if (isIssueClosed)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.Forbidden,
            };
        }

        var issueResult = await context.IssueRepository.GetAsNoTrackingAsync(request.IssueId);
        // FirstOrDefault can give null here; it is passed on as issue! without a check.
        var issue = issueResult.Data.FirstOrDefault();

        var workflowStage = await context.IssueRepository.GetIssueWorkflowStageId(request.IssueId);
        Guid? issueWorkflowStageId = workflowStage;

        // These lookups tie the new approvals to the latest pending workflow approval and its
        // iteration, so that AddApprovals can continue from them.
        var lastIssueApprovalId = await context.IssueApprovalRepository.GetLastAddedPendingWorkflowApprovalId(request.IssueId);
        Guid? lastWorkflowApprovalId = lastIssueApprovalId;

        var result = await context.IssueApprovalRepository.GetLastAddedPendingWorkflowNodeApprovalIterationNumber(request.IssueId);
        int lastWorkflowNodeApprovalIterationNumber = result;

        var issueApprovalService = new IssueApprovalService(issue!, context, callingUserService, serviceProvider, lastWorkflowApprovalId, issueWorkflowStageId, null);


        // The service receives the entire command as JSON rather than as typed fields.
        await issueApprovalService.AddApprovals(
            JsonConvert.SerializeObject(request),
            lastWorkflowNodeApprovalIterationNumber);
        // On success, OK is returned with no payload.
        return new CommandResult()
        {
            CommandStatus = ResultStatus.OK,
        };
    }
}
