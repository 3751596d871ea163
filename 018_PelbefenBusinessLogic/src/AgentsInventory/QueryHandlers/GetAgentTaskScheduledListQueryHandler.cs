/*
 * Fixes the shared list handler to the list query and the AgentTaskScheduled entity, and points it
 * at the scheduled task repository of the context. The constructor only forwards the context and
 * mapper, so the listing itself is inherited.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    /// <summary>
    /// The scheduled runs of agent task definitions, read through the shared list handler.
    /// </summary>
    public class GetAgentTaskScheduledListQueryHandler : GetListQueryHandler<GetAgentTaskScheduledListQuery, AgentTaskScheduled>
    {
        public GetAgentTaskScheduledListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<AgentTaskScheduled> GetReadDAORepository()
        {
            return _context.AgentTaskScheduledRepository;
        }
    }
}
