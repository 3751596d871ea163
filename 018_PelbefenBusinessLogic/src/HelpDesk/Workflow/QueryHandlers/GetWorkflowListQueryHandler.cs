/*
 * Lists workflows by giving the workflow repository to the generic list query handler. That base
 * class does the reading, filtering and result building, since this class only names the
 * repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using WorkflowEntity = Pelbefen.Domain.Entities.HelpDesk.Workflows.Workflow;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowListQueryHandler : GetListQueryHandler<GetWorkflowListQuery, WorkflowEntity>,
        IRequestHandler<GetWorkflowListQuery, ICommandResult>
    {
        public GetWorkflowListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<WorkflowEntity> GetReadDAORepository()
        {
            return _context.WorkflowRepository;
        }
    }
}
