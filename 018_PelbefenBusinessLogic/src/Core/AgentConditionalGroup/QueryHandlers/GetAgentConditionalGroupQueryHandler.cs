/*
 * Plugs agent conditional groups into the shared single-item query handler, which receives the
 * context and mapper and needs only the read repository from this class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.AgentConditionalGroup.QueryHandlers
{
    public class GetAgentConditionalGroupQueryHandler : GetQueryHandler<GetAgentConditionalGroupQuery, Domain.Entities.AccessLevels.AgentConditionalGroup>
    {
        public GetAgentConditionalGroupQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Reads through the same context property as the list handler, typed only for reading.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AccessLevels.AgentConditionalGroup> GetReadDAORepository()
        {
            return _context.AgentConditionalGroupRepository;
        }
    }
}
