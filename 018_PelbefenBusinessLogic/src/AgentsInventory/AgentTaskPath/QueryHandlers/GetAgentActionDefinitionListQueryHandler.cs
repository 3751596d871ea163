/*
 * Serves list queries for agent action definitions through the GetListQueryHandler base, which
 * reads from the repository this class returns. The alias inside the namespace block binds the
 * name AgentActionDefinition to the domain entity. That binding is found before lookup reaches the
 * enclosing namespaces or the file-level usings.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.QueryHandlers
{
using AgentActionDefinition = Pelbefen.Domain.Entities.AgentsInventory.AgentActionDefinition;
	public class GetAgentActionDefinitionListQueryHandler : GetListQueryHandler<GetAgentActionDefinitionListQuery, AgentActionDefinition>
	{
		public GetAgentActionDefinitionListQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) { }

		protected override IReadDAORepository<AgentActionDefinition> GetReadDAORepository()
		{
			return _context.AgentActionDefinitionRepository;
		}
	}
}
