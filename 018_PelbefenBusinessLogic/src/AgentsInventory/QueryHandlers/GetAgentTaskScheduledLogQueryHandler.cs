using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers;

/// <summary>
/// One log of a scheduled agent task run by id, read through the shared get handler.
/// </summary>
public class GetAgentTaskScheduledLogQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetAgentTaskScheduledLogQuery, AgentTaskScheduledLog>(context, mapper)
{
    protected override IReadDAORepository<AgentTaskScheduledLog> GetReadDAORepository() => _context.AgentTaskScheduledLogRepository;
}
