/*
 * Answers whether an issue workflow stage action is assigned to a given person, returning a plain
 * bool instead of a command result. It passes the action Id, the person Id and the calling user's
 * agent flag to the repository check.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class IsIssueWorkflowStageActionAssignedToPersonQueryHandler :
        IRequestHandler<IsIssueWorkflowStageActionAssignedToPersonQuery, bool>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;

        public IsIssueWorkflowStageActionAssignedToPersonQueryHandler(DAOContext context, NotificationQueueService notificationQueue, ICallingUserService userService)
        {
            this.context = context;
            this.userService = userService;
        }

        public async Task<bool> Handle(IsIssueWorkflowStageActionAssignedToPersonQuery request, CancellationToken cancellationToken)
        {
            // The agent flag comes from the calling user, not from PersonId, so the person checked
            // and the caller can be different users.
            var isAgent = userService.UserIsAgent();
            return await context.IssueWorkflowStageActionRepository.AssignedToPerson(request.Id, request.PersonId, isAgent);
        }
    }
}
