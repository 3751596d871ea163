/*
 * Cancels a help-desk issue for a MediatR CancelIssueCommand and reports the outcome as an
 * ICommandResult. Handle runs three steps in order: a write-access check through
 * DataPermissionService, an existence check through the issue repository, and then a
 * CancelIssueAction built from the handler's DAOContext, the calling user and the service
 * provider. Exceptions thrown by the action become result statuses instead of propagating, so a
 * rejected cancel reaches the caller as a status code with a message.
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
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.CommandHandlers
{
    public class CancelIssueCommandHandler : IRequestHandler<CancelIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly ICallingUserService callingUserService;
        private readonly IssueHistoryService historyService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;

        public CancelIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            this.context = context;
            // These services are resolved from the provider instead of being injected. GetService
            // returns null for an unregistered service, so a missing registration does not fail in
            // this constructor.
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.historyService = serviceProvider.GetService<IssueHistoryService>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(CancelIssueCommand request, CancellationToken cancellationToken)
        {
            // Access is checked before existence, so the NotFound reply and the action are reached
            // only after IsAccessibleAsync has returned true for this id.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Write))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // Check if the ticket is exist
            if (!await this.context.IssueRepository.Exists(request.Id))
            {
                // The localized template gets the id filled in. For example, Id 42 yields "Ticket
                // with Id [42] does not exist!" when the key has no translation.
                return new CommandResult(ResultStatus.NotFound, String.Format(localizer["Ticket with Id [{0}] does not exist!"], request.Id));
            }

            try
            {
                var param = new CancelIssueActionParams();
                // The action gets the same DAOContext instance that the existence check used,
                // together with the caller and the provider it needs.
                var action = new CancelIssueAction(request.Id, param, this.context, this.callingUserService, this.serviceProvider);
                await action.DoActionAsync();
            }
            catch (HttpException ex)
            {
                // HResult is cast directly to ResultStatus, so the numeric status carried by the
                // exception becomes the command status and its message is passed on. This clause
                // must stay ahead of the general catch.
                return new CommandResult((ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }

            // Reached only when DoActionAsync completed without throwing.
            return new CommandResult() { CommandStatus = ResultStatus.OK };
        }
    }
}
