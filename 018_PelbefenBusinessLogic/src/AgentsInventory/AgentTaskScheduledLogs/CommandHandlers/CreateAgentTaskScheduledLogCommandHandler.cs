using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskScheduledLogs.CommandHandlers;

/// <summary>
/// Adds the log of one agent's run of a scheduled task through the shared create handler.
/// </summary>
public class CreateAgentTaskScheduledLogCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateAgentTaskScheduledLogCommand, AgentTaskScheduledLog>(context, mapper)
{
    protected override ICRUDDAORepository<AgentTaskScheduledLog> GetCRUDDAORepository() => _context.AgentTaskScheduledLogRepository;
}
