/*
 * Fetches a single agent type by leaving all lookup work to the generic single-item query handler;
 * the only thing supplied here is which repository that handler reads from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAgentTypeQueryHandler : GetQueryHandler<GetAgentTypeQuery, AgentType>
    {
        public GetAgentTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }
        protected override IReadDAORepository<AgentType> GetReadDAORepository()
        {
            return _context.AgentTypeRepository;
        }
    }
}
