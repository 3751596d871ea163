/*
 * Changes an issue's urgency. The caller must have access to the issue, and a closed or confirmed
 * issue yields Conflict with its ticket number. The stored urgency is compared with the requested
 * one. Only when they differ does SetIssueUrgencyAction run, followed by an item-changed
 * notification. A matching urgency skips both and still succeeds. On success the issue id is
 * returned. HttpNotFoundException is turned into a result whose status comes from the exception,
 * and any other exception becomes InternalServerError.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateIssueUrgencyCommandHandler : IRequestHandler<UpdateUrgencyOfIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
    
        private readonly IItemChangeHubService itemChangeHub;
        private readonly DataPermissionService dataPermissionService;

        public UpdateIssueUrgencyCommandHandler(DAOContext context, IServiceProvider serviceProvider, IItemChangeHubService itemChangeHub, DataPermissionService dataPermissionService)
        {
            this.context = context;
            // The calling user service is resolved from the provider and later passed into
            // SetIssueUrgencyAction.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.itemChangeHub = itemChangeHub;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(UpdateUrgencyOfIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Unlike the read handlers, no AccessLevel argument is given here.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id))
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }

                if (await context.IssueRepository.IsIssueClosedOrConfirmed(request.Id))
                {
                    // The ticket number is read in the caller's language only on this conflict
                    // path, so that the message can name the ticket.
                    var ticketNumber = await context.IssueRepository.GetIssueNumber(request.Id, context.UserLanguage);
                    return new CommandResult(ResultStatus.Conflict, $"Ticket with number {ticketNumber} is alredy confirmed!");
                }

                var issueIrgencyId = await context.IssueRepository.GetIssueUrgencyId(request.Id);
                // For example, if the stored urgency and the requested urgency are the same id, no
                // action runs and no notification is sent. If the requested id is null while the
                // issue has an urgency, the ids differ and Value throws, which the general catch
                // turns into InternalServerError.
                if (issueIrgencyId != request.IssueUrgencyId)
                {
                    var settings = new SetIssueUrgencyActionParams(request.IssueUrgencyId.Value);
                    var action = new SetIssueUrgencyAction(request.Id, settings, context, callingUserService, serviceProvider);
                    await action.DoActionAsync();

                    // Listeners are notified only after DoActionAsync has finished, so they see
                    // the new urgency.
                    await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request.Id, ItemChangeType.Update);
                }
            }
            catch (HttpNotFoundException ex)
            {
                // The exception's HResult is cast directly to ResultStatus, so the status returned
                // is whatever code the exception carries.
                return new CommandResult((Utilities.ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }

            return new CommandResult(request.Id);
        }
    }
}
