/*
 * Adds one or more observer groups to an issue. The issue is loaded first and then checked for
 * write access, and confirmed or closed issues are refused with Conflict. Each requested group id
 * runs its own AssignObserverGroupToIssueAction on the shared context. Afterwards the handler
 * notifies item-change subscribers and adds the issue to a queue through IssueUserAccessService.
 * There is no try/catch in this handler, so exceptions reach the caller unchanged.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    /// <summary>
    /// Answers AssignObserverGroupToIssueCommand with an ICommandResult; the handler keeps no state
    /// between calls beyond its injected services.
    /// </summary>
    public class AssignObserverGroupToIssueCommandHandler : IRequestHandler<AssignObserverGroupToIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public AssignObserverGroupToIssueCommandHandler(DAOContext context, IMapper mapper, IItemChangeHubService itemChangeHub, IServiceProvider serviceProvider, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer)
        {
            this.context = context;
            this.itemChangeHub = itemChangeHub;
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(AssignObserverGroupToIssueCommand request, CancellationToken cancellationToken)
        {
            // Read without change tracking; the loaded entity is then used for both the permission
            // check and the state checks.
            var issueResult = await context.IssueRepository.GetAsNoTrackingAsync(request.Id);
            var issue = issueResult.Data.FirstOrDefault();

            // Write access is checked against the loaded entity rather than the id alone.
            if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Write))
                return new CommandResult { CommandStatus = ResultStatus.Forbidden };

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

            // A null or empty list skips the loop, but the notification and the queue step below
            // still run.
            if (request.ObserverGroupIds?.Any() == true)
            {
                foreach (var observerGroupId in request.ObserverGroupIds)
                {
                    // One action is built per group id and awaited before the next one starts, so
                    // the actions run one after another on the same context.
                    AssignObserverGroupToIssueAction observerGroupAction = new AssignObserverGroupToIssueAction(
                        issueId: request.Id,
                        _params: new AssignObserverGroupToIssueActionParams
                        {
                            ObserverGroupId = observerGroupId,
                        },
                        context: context,
                        callingUserService: callingUserService,
                        serviceProvider: serviceProvider);
                    await observerGroupAction.DoActionAsync();
                }
            }

            // The notification is sent whether or not any group was added.
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request.Id, ItemChangeType.Update);

            var issueUserAccessService = new IssueUserAccessService(context);
            // Queues the issue by id through a new IssueUserAccessService over the same context.
            await issueUserAccessService.AddIssueToQueue(issue.Id);

            return new CommandResult(request.Id);
        }
    }
}
