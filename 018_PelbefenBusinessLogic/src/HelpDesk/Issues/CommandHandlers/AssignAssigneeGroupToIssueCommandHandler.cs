/*
 * Assigns an assignee group to an issue on behalf of the calling user. The handler checks write
 * access by issue id, loads the issue and refuses confirmed or closed issues with Conflict. The
 * whole request is then handed to IssueAssignGroupAndPersonService. Exceptions are turned into
 * command results instead of being rethrown. Item-change subscribers are notified only after the
 * assignment succeeds.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using XSystem = System.DateTime;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class AssignAssigneeGroupToIssueCommandHandler : IRequestHandler<AssignAssigneeGroupToIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IItemChangeHubService itemChangeHub;

        public AssignAssigneeGroupToIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer)
        {
            this.context = context;
            // The hub and the calling-user service are resolved from the provider here rather than
            // injected as parameters.
            this.itemChangeHub = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService));
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(AssignAssigneeGroupToIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Access is checked by id before the issue is loaded, so a Forbidden answer does
                // not need the issue read.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Write))
                    return new CommandResult { CommandStatus = ResultStatus.Forbidden };

                // Read without change tracking; the issue is only inspected here for its state and
                // number.
                var issueResult = await context.IssueRepository.GetAsNoTrackingAsync(request.Id);
                Issue issue = issueResult.Data.FirstOrDefault();

                if (issue.IsConfirmed())
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.Conflict,
                        Message = localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number)
                    };
                }
                if (issue.IsClosed())
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.Conflict,
                        Message = localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number)
                    };
                }

                // The service is bound to the issue id and receives the whole request, so the
                // group and person details travel unchanged.
                IssueAssignGroupAndPersonService assignerService = new IssueAssignGroupAndPersonService(context, serviceProvider, callingUserService, request.Id);
                await assignerService.AssignAsync(request);
            }
            catch (HttpNotFoundException ex)
            {
                // The exception's HResult is cast straight to ResultStatus, so these exceptions
                // must carry an HResult that matches a status value.
                return new CommandResult
                {
                    CommandStatus = (ResultStatus)ex.HResult,
                    Message = ex.Message
                };
            }
            catch (HttpConflictException ex)
            {
                return new CommandResult
                {
                    CommandStatus = (ResultStatus)ex.HResult,
                    Message = ex.Message
                };
            }
            catch (Exception ex)
            {
                // Any other failure becomes InternalServerError with the exception text as its
                // message.
                return new CommandResult
                {
                    CommandStatus = ResultStatus.InternalServerError,
                    Message = ex.Message
                };
            }

            // Every failure path returns earlier, so subscribers hear of an update only after the
            // assignment has completed.
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request.Id, ItemChangeType.Update);
            // The result carries the issue id from the request.
            return new CommandResult(request.Id);
        }
    }
}
