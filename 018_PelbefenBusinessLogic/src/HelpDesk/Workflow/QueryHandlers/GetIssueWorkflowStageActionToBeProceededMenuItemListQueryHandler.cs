/*
 * Returns menu data for an issue's workflow stage actions by passing the query, together with
 * whether the calling user is an agent, to a list query on the issue stage action repository. The
 * result is wrapped in a command result. The read repository override names the same repository,
 * but Handle calls the specific list method directly instead of the base class's generic list
 * path.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetIssueWorkflowStageActionToBeProceededMenuItemListQueryHandler :
        GetListQueryHandler<GetIssueWorkflowStageActionToBeProceededMenuItemListQuery, IssueWorkflowStageAction>,
        IRequestHandler<GetIssueWorkflowStageActionToBeProceededMenuItemListQuery, ICommandResult>
    {
        /// <summary>
        /// Used only to work out, per request, whether the caller is an agent; the repository
        /// receives that flag alongside the query.
        /// </summary>
        private readonly ICallingUserService userService;

        public GetIssueWorkflowStageActionToBeProceededMenuItemListQueryHandler(DAOContext context, IMapper mapper, ICallingUserService userService) : base(context, mapper)
        {
            this.userService = userService;
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<IssueWorkflowStageAction> GetReadDAORepository()
        {
            return _context.IssueWorkflowStageActionRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueWorkflowStageActionToBeProceededMenuItemListQuery request, CancellationToken cancellationToken)
        {
            // UserIsAgent is called inside Handle, not in the constructor, so the flag describes
            // the user of the current request.
            var isAgent = userService.UserIsAgent();
            return new CommandResult(await _context.IssueWorkflowStageActionRepository.GetAllNotCanceledOrProceededStageActionMenuDataDataList(request, isAgent));
        }
    }
}
