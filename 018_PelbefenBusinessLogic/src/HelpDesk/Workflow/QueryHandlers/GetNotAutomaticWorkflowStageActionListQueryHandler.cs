/*
 * Lists workflow stage actions through the repository's GetAllNotAutomaticAsync query and wraps
 * the list in a command result. Handle overrides the base list handler's generic path.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetNotAutomaticWorkflowStageActionListQueryHandler :
        GetListQueryHandler<GetNotAutomaticWorkflowStageActionListQuery, WorkflowStageAction>,
        IRequestHandler<GetNotAutomaticWorkflowStageActionListQuery, ICommandResult>
    {
        public GetNotAutomaticWorkflowStageActionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<WorkflowStageAction> GetReadDAORepository()
        {
            return _context.WorkflowStageActionRepository;
        }

        /// <summary>
        /// No filtering happens here; every condition applied to the list lives in the repository
        /// method and the query it receives.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetNotAutomaticWorkflowStageActionListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.WorkflowStageActionRepository.GetAllNotAutomaticAsync(request));
        }
    }
}
