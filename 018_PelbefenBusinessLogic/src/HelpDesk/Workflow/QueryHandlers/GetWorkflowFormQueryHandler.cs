/*
 * Fetches a single workflow form. It supplies the workflow form repository to the generic
 * single-item query handler, which performs the lookup and builds the result without any override
 * here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.QueryHandlers
{
    public class GetWorkflowFormQueryHandler : GetQueryHandler<GetWorkflowFormQuery, WorkflowForm>
    {
        public GetWorkflowFormQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<WorkflowForm> GetReadDAORepository()
        {
            return _context.WorkflowFormRepository;
        }
    }
}
