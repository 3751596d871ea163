using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    /// <summary>
    /// Agent list through the base list handler, as the single-agent lookup beside it.
    /// </summary>
    public class GetAgentListQueryHandler : GetListQueryHandler<GetAgentListQuery, Agent>
    {
        public GetAgentListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override IReadDAORepository<Agent> GetReadDAORepository()
        {
            return _context.AgentRepository;
        }
    }
}
