using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers;

/// <summary>
/// One scheduled run of an agent task definition by id, read through the shared get handler.
/// </summary>
public class GetAgentTaskScheduledQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetAgentTaskScheduledQuery, AgentTaskScheduled>(context, mapper)
{
    protected override IReadDAORepository<AgentTaskScheduled> GetReadDAORepository() => _context.AgentTaskScheduledRepository;
}
