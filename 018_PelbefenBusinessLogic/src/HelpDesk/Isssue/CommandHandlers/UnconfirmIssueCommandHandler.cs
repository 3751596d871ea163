/*
 * Reverts an issue's confirmation for a MediatR UnconfirmIssueCommand after checking that the
 * caller may write to it and that it exists. The change itself is done by an UnconfirmIssueAction,
 * which takes no parameter object, only the id, the shared DAOContext, the calling user and the
 * provider. Failures of the action are mapped onto result statuses, so the mediator caller gets a
 * CommandResult for both success and a refused unconfirm.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.CommandHandlers
{
    public class UnconfirmIssueCommandHandler : IRequestHandler<UnconfirmIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly ICallingUserService callingUserService;
        private readonly IssueHistoryService historyService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;

        public UnconfirmIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            this.context = context;
            // GetService returns null for an unregistered service, so these lookups cannot make
            // construction fail.
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.historyService = serviceProvider.GetService<IssueHistoryService>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(UnconfirmIssueCommand request, CancellationToken cancellationToken)
        {
            // The permission gate runs first, so the NotFound message is only produced for ids
            // that IsAccessibleAsync has already accepted.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Write))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // Check if the ticket is exist
            if (!await this.context.IssueRepository.Exists(request.Id))
            {
                // The key acts as a format template. For example, Id 15 becomes "Ticket with Id
                // [15] does not exist!" when no translation replaces it.
                return new CommandResult(ResultStatus.NotFound, String.Format(localizer["Ticket with Id [{0}] does not exist!"], request.Id));
            }

            try
            {
                // Unlike the cancel and restore actions, this action is built without a params
                // object.
                var action = new UnconfirmIssueAction(request.Id, context, this.callingUserService, serviceProvider);
                await action.DoActionAsync();
            }
            catch (HttpException ex)
            {
                // The exception's HResult is cast to ResultStatus, which lets the action choose
                // the returned status. The catch must sit above the general one.
                return new CommandResult((ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                // Anything else is reported as InternalServerError with the exception message.
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }

            // Only reached after DoActionAsync completes normally.
            return new CommandResult() { CommandStatus = ResultStatus.OK };
        }
    }
}
