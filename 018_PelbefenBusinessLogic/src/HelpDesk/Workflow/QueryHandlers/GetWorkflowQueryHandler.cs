/*
 * Fetches a single workflow. It supplies the workflow repository to the generic single-item query
 * handler, which does the lookup and result building without any override here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using WorkflowEntity = Pelbefen.Domain.Entities.HelpDesk.Workflows.Workflow;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowQueryHandler : GetQueryHandler<GetWorkflowQuery, WorkflowEntity>
    {
        public GetWorkflowQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<WorkflowEntity> GetReadDAORepository()
        {
            return _context.WorkflowRepository;
        }
    }
}
