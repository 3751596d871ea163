/*
 * Cancels an issue by switching it to the system Canceled status through SetIssueStatusAction,
 * after checking that the caller can read the issue. HttpNotFoundException is turned into a result
 * whose status comes from the exception, and any other exception becomes InternalServerError with
 * its message. The item-change notification is sent only when the status change completes without
 * throwing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers;

public class CancelReservationCommandHandler : IRequestHandler<CancelReservationCommand, ICommandResult>
{
    private readonly Pelbefen.DataAccess.Core.Context.DAOContext context;
    private readonly IItemChangeHubService itemChangeHub;
    private readonly ICallingUserService callingUserService;
    private readonly IServiceProvider serviceProvider;
    private readonly DataPermissionService dataPermissionService;

    public CancelReservationCommandHandler(
        Pelbefen.DataAccess.Core.Context.DAOContext context,
        IServiceProvider serviceProvider,
        DataPermissionService dataPermissionService)
    {
        this.context = context;
        // Both services come from the provider rather than the constructor, so a missing
        // registration shows up as null here instead of failing construction.
        itemChangeHub = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService));
        callingUserService = serviceProvider.GetService<ICallingUserService>();
        this.serviceProvider = serviceProvider;
        this.dataPermissionService = dataPermissionService;
    }

    public async Task<ICommandResult> Handle(CancelReservationCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // request.Id is the issue id; it is used for the permission check, the status action
            // and the notification.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // If no status with the Canceled code exists, .Value throws InvalidOperationException,
            // which the general catch below reports as InternalServerError.
            var issueStatusId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.Canceled);
            SetIssueStatusAction setIssueStatusAction = new SetIssueStatusAction(request.Id, new SetIssueStatusActionParams(issueStatusId.Value), context, callingUserService, serviceProvider);
            await setIssueStatusAction.DoActionAsync();
        }
        catch (HttpNotFoundException e)
        {
            // The exception's HResult is cast directly to ResultStatus.
            return new CommandResult((ResultStatus)e.HResult, e.Message);
        }
        catch (Exception e)
        {
            return new CommandResult(ResultStatus.InternalServerError, e.Message);
        }


        // The notification sits outside the try, so a failure here propagates to the caller
        // instead of becoming a result.
        await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request.Id, ItemChangeType.Update);
        return new CommandResult(request.Id);
    }
}
