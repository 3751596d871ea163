/*
 * Restores a help-desk issue for a MediatR RestoreIssueCommand. The flow matches the other
 * state-change handlers: write permission first, then repository existence, then a
 * RestoreIssueAction that shares the handler's DAOContext, calling user and service provider.
 * Exceptions from the action are turned into a CommandResult, so callers see a status and message
 * for a refused restore.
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
    public class RestoreIssueCommandHandler : IRequestHandler<RestoreIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly ICallingUserService callingUserService;
        private readonly IssueHistoryService historyService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;

        public RestoreIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            this.context = context;
            // The localizer, calling user and history service are looked up from the provider. A
            // lookup for an unregistered type yields null here and does not throw.
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.historyService = serviceProvider.GetService<IssueHistoryService>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(RestoreIssueCommand request, CancellationToken cancellationToken)
        {
            // Existence is checked only after write access is confirmed, so the order of these two
            // checks decides which status a caller can observe.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Write))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // Check if the ticket is exist
            if (!await this.context.IssueRepository.Exists(request.Id))
            {
                // For example, Id 7 gives "Ticket with Id [7] does not exist!" when the key is
                // untranslated.
                return new CommandResult(ResultStatus.NotFound, String.Format(localizer["Ticket with Id [{0}] does not exist!"], request.Id));
            }

            try
            {
                var param = new RestoreIssueActionParams();
                // RestoreIssueActionParams is created empty, so everything the restore does comes
                // from the id, the context and the services passed in.
                var action = new RestoreIssueAction(request.Id, param, this.context, this.callingUserService, this.serviceProvider);
                await action.DoActionAsync();
            }
            catch (HttpException ex)
            {
                // The status number carried in the exception's HResult becomes the command status;
                // this typed catch has to precede the catch-all below it.
                return new CommandResult((ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                // All other failures collapse to InternalServerError and keep only the exception
                // message.
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }

            // OK is returned only after the action ran without an exception.
            return new CommandResult() { CommandStatus = ResultStatus.OK };
        }
    }
}
