/*
 * Reassigns workflow stage actions to one person. Each action id is loaded in turn. A missing
 * action ends the request with NotFound, and an action whose issue the caller cannot access ends
 * it with Forbidden. Otherwise the action's ToBeProcessById is set and the edit is staged. A
 * single commit follows the loop. After it, one item-changed notification is sent and one queue
 * call is made, both for the issue of the last action processed.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateIssueWorkflowStageActionCommandHandler : IRequestHandler<UpdateIssueWorkflowStageActionCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DataPermissionService dataPermissionService;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly IServiceProvider serviceProvider;

        public UpdateIssueWorkflowStageActionCommandHandler(DAOContext context, IServiceProvider serviceProvider,  DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.dataPermissionService = dataPermissionService;
            // The item change hub is resolved from the provider instead of being a constructor
            // parameter.
            itemChangeHub = serviceProvider.GetService<IItemChangeHubService>();
            this.serviceProvider = serviceProvider;
        }
        public async Task<ICommandResult> Handle(UpdateIssueWorkflowStageActionCommand request, CancellationToken cancellationToken)
        {
            // This ends up holding the issue id of the last action loaded. If ActionIds is empty
            // it stays null, so the notification gets Guid.Empty and AddIssueToQueue receives
            // null.
            Guid? issueId = null;
            foreach (var id in request.ActionIds)
            {
                var result = await context.IssueWorkflowStageActionRepository.GetAsync(id);
                var action = result.Data.FirstOrDefault();
                issueId = action?.IssueId;


                if (action == null)
                {
                    return new CommandResult(ResultStatus.NotFound);
                }

                //check action IssueAccess
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, action.IssueId.GetValueOrDefault()))
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }


                // The person id from the request is written to every listed action.
                action.ToBeProcessById = request.PersonId;
                await context.IssueWorkflowStageActionRepository.EditAsync(action);
            }

            // All edits are committed together once every action has passed both checks.
            await context.CommitAsync();
            // Only one issue is notified: with actions from several issues, only the last action's
            // issue gets the update.
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, issueId.GetValueOrDefault(), ItemChangeType.Update);
           // A new IssueUserAccessService is built on the same context to queue the issue after
           // the commit.
           await new IssueUserAccessService(context).AddIssueToQueue(issueId);


            return new CommandResult { CommandStatus = ResultStatus.OK };
        }
    }
}
