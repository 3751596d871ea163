/*
 * Handles the command that changes an issue's impact. Access is checked by object type and id
 * before anything else. The repository then answers in one query whether the issue is closed or
 * confirmed. SetIssueImpactAction runs only when the requested impact differs from the stored one,
 * and an update notification on the item change hub follows it. An unchanged impact does nothing
 * but still returns success with the issue id.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateIssueImpactCommandHandler
       : IRequestHandler<UpdateImpactOfIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly DataPermissionService dataPermissionService;

        public UpdateIssueImpactCommandHandler(DAOContext context, IServiceProvider serviceProvider, IItemChangeHubService itemChangeHub, DataPermissionService dataPermissionService)
        {
            this.context = context;
            // The calling user service comes from GetService on the provider, which gives null if
            // it is not registered. The provider is also stored because the action receives it.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.itemChangeHub = itemChangeHub;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(UpdateImpactOfIssueCommand request, CancellationToken cancellationToken)
        {
            // This permission check sits outside the try block, so an exception it throws is not
            // converted into a CommandResult and reaches the caller.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id))
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }

            try
            {
                // A single repository call covers both closed and confirmed. The ticket number is
                // fetched separately, in the context's user language, only to build the message,
                // which is a literal English string rather than a localizer lookup.
                if (await context.IssueRepository.IsIssueClosedOrConfirmed(request.Id))
                {
                    var ticketNumber = await context.IssueRepository.GetIssueNumber(request.Id, context.UserLanguage);
                    return new CommandResult(Utilities.ResultStatus.Conflict, "Ticket with number " + ticketNumber + " is alredy confirmed!");
                }

                var oldIssueId = await context.IssueRepository.GetIssueImpactId(request.Id);
                // Comparing ids avoids running the action and sending a notification when nothing
                // changes. If IssueImpactId is null and the stored id is not, the ids differ,
                // .Value throws InvalidOperationException, and the generic catch returns
                // InternalServerError.
                if (oldIssueId != request.IssueImpactId)
                {
                    var a = new SetIssueImpactAction(
                        request.Id
                        , new IssueImpactActionParams() { IssueImpactId = request.IssueImpactId!.Value }
                        , context
                        , callingUserService
                        , this.serviceProvider);
                    await a.DoActionAsync();

                    await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request!.Id, ItemChangeType.Update);
                }
            }
            catch (HttpNotFoundException hex)
            {
                // The HResult of the not-found exception is cast directly to ResultStatus and
                // becomes the result's status.
                return new CommandResult((Utilities.ResultStatus)hex.HResult, hex.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }

            return new CommandResult(request.Id);
        }

    }

}
