using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskScheduledLogs.CommandHandlers;

/// <summary>
/// Deletes a scheduled task run log by id through the shared delete handler.
/// </summary>
public class DeleteAgentTaskScheduledLogCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteAgentTaskScheduledLogCommand, AgentTaskScheduledLog>(context, mapper)
{
    protected override ICRUDDAORepository<AgentTaskScheduledLog> GetCRUDDAORepository() => _context.AgentTaskScheduledLogRepository;
}
