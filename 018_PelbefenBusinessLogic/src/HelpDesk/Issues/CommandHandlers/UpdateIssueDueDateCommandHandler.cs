/*
 * Handles the MediatR command that changes an issue's due date. Handle loads the issue and then
 * runs its guards in a fixed order: data permission, confirmed state, closed state, and an
 * unchanged date. Each guard returns a CommandResult with its own status instead of throwing. When
 * every guard passes, SetIssueDueDateAction writes the date using the shared DAOContext, the
 * calling user and the service provider, and IItemChangeHubService is told that the issue was
 * updated. Exceptions are turned into CommandResults, and success returns the issue id.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateIssueDueDateCommandHandler
               : IRequestHandler<UpdateDueDateOfIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public UpdateIssueDueDateCommandHandler(DAOContext context, IServiceProvider serviceProvider, IItemChangeHubService itemChangeHub, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer)
        {
            this.context = context;
            // The calling user service is resolved from the provider with GetService, which yields
            // null when nothing is registered, instead of being a constructor parameter. The
            // provider itself is kept as well because the rule action takes it.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.itemChangeHub = itemChangeHub;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(UpdateDueDateOfIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Only the first row of the repository result is used. Permission is decided on
                // the loaded entity, so the issue has to be read before access is known.
                var issueResult = await context.IssueRepository.GetAsync(request.Id);
                var issue = issueResult.Data!.FirstOrDefault();


                if (!await dataPermissionService.IsAccessibleAsync(issue!))
                {
                    return new CommandResult(Utilities.ResultStatus.Forbidden);
                }


                // Confirmed is tested before closed, so an issue that is both gets the confirmed
                // message.
                if (issue!.IsConfirmed())
                {
                    // The localized text keeps the {0} placeholder, which is filled by plain
                    // string replacement. For issue number 42 the English text reads "Ticket with
                    // number 42 is already confirmed!".
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue!.Number));
                }

                if (issue!.IsClosed())
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue!.Number));
                }

                // A request that repeats the stored date is rejected with UnprocessableEntity and
                // a fixed English message that does not go through the localizer. No action runs
                // and no notification is sent.
                if (issue!.DueDate == request.DueDate)
                {
                    return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, "Dates cannot be same!");
                }

                var a = new SetIssueDueDateAction(request.Id, new SetIssueDueDateActionParams(request.DueDate), context, callingUserService, this.serviceProvider);
                await a.DoActionAsync();

                // The notification is reached only after the action completes; any guard return
                // above skips it.
                await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request!.Id, ItemChangeType.Update);
            }
            catch (HttpNotFoundException hex)
            {
                // The exception's HResult is reinterpreted as a ResultStatus, so the returned
                // status is whatever code the exception carries.
                return new CommandResult((Utilities.ResultStatus)hex.HResult, hex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure, including one thrown by the action or the notification, is
                // reported as InternalServerError with the exception message.
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }


            return new CommandResult(request.Id);
        }
    }
}
