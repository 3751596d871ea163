/*
 * Lists workflow stages by calling the stage repository's list method with the query and wrapping
 * the list in a command result. This overrides the base list handler's generic path.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowStageListQueryHandler : GetListQueryHandler<GetWorkflowStageListQuery, WorkflowStage>, MediatR.IRequestHandler<GetWorkflowStageListQuery, ICommandResult>
    {
        public GetWorkflowStageListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<WorkflowStage> GetReadDAORepository()
        {
            return _context.WorkflowStageRepository;
        }
        /// <summary>
        /// The override adds no filtering of its own; conditions come only from the query passed to
        /// the repository.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetWorkflowStageListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.WorkflowStageRepository.GetAllAsync(request));
        }
    }
}
