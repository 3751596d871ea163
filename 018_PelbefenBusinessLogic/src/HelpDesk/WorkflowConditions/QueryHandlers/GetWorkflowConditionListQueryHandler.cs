/*
 * Answers the list query for workflow conditions. Handle overrides the inherited
 * GetListQueryHandler behaviour: it passes the whole query object to the context's
 * WorkflowConditionRepository.GetAllAsync and wraps the data-access result in a CommandResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Queries;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.QueryHandlers;

public class GetWorkflowConditionListQueryHandler : GetListQueryHandler<GetWorkflowConditionListQuery, Domain.Entities.HelpDesk.Workflows.WorkflowCondition>, IRequestHandler<GetWorkflowConditionListQuery, ICommandResult>
{
    public GetWorkflowConditionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    /// <summary>
    /// Tells the base class which repository to read from. The overridden Handle below uses the
    /// same repository directly.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.HelpDesk.Workflows.WorkflowCondition> GetReadDAORepository()
        => _context.WorkflowConditionRepository;

    /// <summary>
    /// The request itself serves as the filter or paging argument to GetAllAsync. The data-access
    /// result is returned wrapped, without further mapping.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetWorkflowConditionListQuery request, CancellationToken cancellationToken)
    {
        var dataAccessResult = await _context.WorkflowConditionRepository.GetAllAsync(request);
        return new CommandResult(dataAccessResult);
    }
}
