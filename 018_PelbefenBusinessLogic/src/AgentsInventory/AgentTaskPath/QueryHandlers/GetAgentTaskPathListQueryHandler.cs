/*
 * Serves list queries for agent task paths. Handle is not overridden, so listing, filtering and
 * result shaping all come from the GetListQueryHandler base. This class supplies only the task
 * path repository through GetReadDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.QueryHandlers
{
	public class GetAgentTaskPathListQueryHandler : GetListQueryHandler<GetAgentTaskPathListQuery, Domain.Entities.AgentsInventory.AgentTaskPath>
	{
		public GetAgentTaskPathListQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) { }

		protected override IReadDAORepository<Domain.Entities.AgentsInventory.AgentTaskPath> GetReadDAORepository()
		{
			return _context.AgentTaskPathRepository;
		}
	}
}
