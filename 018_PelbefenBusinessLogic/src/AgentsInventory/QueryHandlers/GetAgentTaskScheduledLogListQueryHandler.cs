/*
 * Fixes the shared list handler to the log list query and the AgentTaskScheduledLog entity, and
 * points it at the log repository of the context. The constructor only forwards the context and
 * mapper, so the listing logic is inherited unchanged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    /// <summary>
    /// The logs of scheduled agent task runs, read through the shared list handler.
    /// </summary>
    public class GetAgentTaskScheduledLogListQueryHandler : GetListQueryHandler<GetAgentTaskScheduledLogListQuery, AgentTaskScheduledLog>
    {
        public GetAgentTaskScheduledLogListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<AgentTaskScheduledLog> GetReadDAORepository()
        {
            return _context.AgentTaskScheduledLogRepository;
        }
    }
}
