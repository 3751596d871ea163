/*
 * Supplies the shared update handler with the repository of scheduled task run logs; everything
 * else is inherited from the base handler, which receives the context and mapper from the primary
 * constructor.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskScheduledLogs.CommandHandlers;

/// <summary>
/// The agent reports the status of its run log.
/// </summary>
public class UpdateAgentTaskScheduledLogCommandHandler(DAOContext context, IMapper mapper)
    : UpdateCommandHandler<UpdateAgentTaskScheduledLogCommand, AgentTaskScheduledLog>(context, mapper)
{
    protected override ICRUDDAORepository<AgentTaskScheduledLog> GetCRUDDAORepository() => _context.AgentTaskScheduledLogRepository;
}
