/*
 * Answers the query for a single workflow condition. It takes all query logic from GetQueryHandler
 * and supplies only the repository to read from, the context's WorkflowConditionRepository.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.QueryHandlers;

public class GetWorkflowConditionQueryHandler : GetQueryHandler<GetWorkflowConditionQuery, Domain.Entities.HelpDesk.Workflows.WorkflowCondition>
{
    public GetWorkflowConditionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    /// <summary>
    /// This override is the handler's only code of its own. The entity type comes from the generic
    /// argument.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.HelpDesk.Workflows.WorkflowCondition> GetReadDAORepository()
        => _context.WorkflowConditionRepository;
}
