/*
 * Handles the command that changes an issue's priority. The issue is loaded first, then checked
 * for data permission and for confirmed or closed state. SetIssuePriorityAction runs only if the
 * stored priority id differs from the requested one, and an update notification on the change hub
 * follows it. A request for the current priority still returns success with the issue id. Errors
 * are mapped to CommandResults.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateIssuePriorityCommandHandler
               : IRequestHandler<UpdatePriorityOfIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public UpdateIssuePriorityCommandHandler(DAOContext context, IServiceProvider serviceProvider, IItemChangeHubService itemChangeHub, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer)
        {
            this.context = context;
            // Resolved with GetService, so it is null when not registered. The provider is
            // retained for the action.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.itemChangeHub = itemChangeHub;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(UpdatePriorityOfIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Only the first row is taken, and the permission check below runs on that loaded
                // entity.
                var issueResult = await context.IssueRepository.GetAsync(request.Id);
                var issue = issueResult.Data!.FirstOrDefault();


                if (!await dataPermissionService.IsAccessibleAsync(issue!))
                {
                    return new CommandResult(Utilities.ResultStatus.Forbidden);
                }


                // The confirmed check precedes the closed check, so an issue in both states
                // reports confirmed.
                if (issue!.IsConfirmed())
                {
                    // The {0} placeholder in the localized text is filled by string replacement.
                    // Issue number 42 gives "Ticket with number 42 is already confirmed!" in
                    // English.
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue!.Number));
                }

                if (issue!.IsClosed())
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue!.Number));
                }



                // The stored priority id is read with its own repository call even though the
                // issue is already loaded. Equal ids skip both the action and the notification,
                // and the handler still returns the id.
                var oldPriorityId = await context.IssueRepository.GetIssuePriorityId(request.Id);
                if (oldPriorityId != request.IssuePriorityId)
                {

                    // .Value on a null IssuePriorityId throws InvalidOperationException, which the
                    // generic catch reports as InternalServerError.
                    var a = new SetIssuePriorityAction(request.Id
                        , new SetIssuePriorityActionParams(request.IssuePriorityId!.Value)
                        , context
                        , callingUserService
                        , this.serviceProvider);
                    await a.DoActionAsync();

                    // The notification is sent only when a different priority was written.
                    await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request!.Id, ItemChangeType.Update);
                }
            }
            catch (HttpNotFoundException hex)
            {
                // The exception's HResult is cast to ResultStatus and used as the result status.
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
