/*
 * Plugs agent conditional groups into the shared list query handler. Unlike the contact list
 * handler, it adds no access-level filtering or post-processing, only the choice of read
 * repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.AgentConditionalGroup.QueryHandlers
{
    public class GetAgentConditionalGroupListQueryHandler : GetListQueryHandler<GetAgentConditionalGroupListQuery, Domain.Entities.AccessLevels.AgentConditionalGroup>
    {
        public GetAgentConditionalGroupListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The read-only repository interface is enough for queries; the command handlers use the
        /// same context property typed as a CRUD repository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AccessLevels.AgentConditionalGroup> GetReadDAORepository()
        {
            return _context.AgentConditionalGroupRepository;
        }
    }
}
