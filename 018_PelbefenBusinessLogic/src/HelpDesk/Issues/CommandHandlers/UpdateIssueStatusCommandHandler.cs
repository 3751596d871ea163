/*
 * Handles the command that changes an issue's status. After the permission check, a target status
 * that the repository marks as closing is vetted by IssueClosingService, whose CanClose result can
 * refuse the change with its own message. Only then is the issue loaded and rejected if it is
 * already confirmed or closed. SetIssueStatusAction writes the status, even when it equals the
 * current one. The update notification sits after the try block, so it runs only when the action
 * finished without an early return or exception.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateIssueStatusCommandHandler
       : IRequestHandler<UpdateStatusOfIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public UpdateIssueStatusCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer)
        {
            this.context = context;
            // The change hub and the calling user service are both resolved from the provider
            // instead of being injected. The ! on the calling user only silences the nullable
            // warning and does not guard against a null.
            this.itemChangeHub = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService));
            this.callingUserService = serviceProvider.GetService<ICallingUserService>()!;
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(UpdateStatusOfIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Permission is checked by type and id before any reads, so a forbidden caller
                // learns nothing about closing rules or issue state.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id))
                {
                    return new CommandResult(Utilities.ResultStatus.Forbidden);
                }

                // The closing check comes before the confirmed and closed checks. A request to
                // close a confirmed issue whose close check fails therefore gets
                // UnprocessableEntity with the closing service's message, not Conflict. A null
                // IssueStatusId throws at .Value and ends up as InternalServerError.
                if (await context.IssueStatusRepository.IsClosingStatus(request.IssueStatusId!.Value))
                {
                    // IssueClosingService is built for this request from the issue id, the context
                    // and the provider. CanClose returns both the verdict and the message used
                    // below.
                    var time = new IssueClosingService(request.Id, context, serviceProvider);
                    var closeCheck = await time.CanClose();

                    if (!closeCheck.CanClose)
                    {
                        return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, closeCheck.CannotCloseMessage);
                    }
                }


                // The issue is read only now, because the earlier checks work from the id alone.
                // The first row is used.
                var issueResult = await context.IssueRepository.GetAsync(request.Id);
                var issue = issueResult.Data!.FirstOrDefault();

                // Confirmed is tested before closed, so an issue in both states reports confirmed.
                if (issue!.IsConfirmed())
                {
                    // The {0} placeholder in the localized text is filled by string replacement.
                    // Issue number 42 gives "Ticket with number 42 is already confirmed!".
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue!.Number));
                }

                if (issue!.IsClosed())
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue!.Number));
                }


                var a = new SetIssueStatusAction(request.Id
                    , new SetIssueStatusActionParams(request.IssueStatusId!.Value)
                    , context
                    , callingUserService
                    , this.serviceProvider);
                await a.DoActionAsync();
            }
            catch (HttpNotFoundException hex)
            {
                // The exception's HResult is cast to ResultStatus and becomes the returned status.
                return new CommandResult((Utilities.ResultStatus)hex.HResult, hex.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }

            // An exception thrown here is outside the try block, so it propagates instead of
            // becoming a CommandResult.
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request!.Id, ItemChangeType.Update);

            return new CommandResult(request.Id);
        }

    }
}
