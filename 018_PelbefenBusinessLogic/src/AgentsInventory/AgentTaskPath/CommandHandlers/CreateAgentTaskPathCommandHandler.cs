/*
 * Handles CreateAgentTaskPathCommand for MediatR with AgentTaskPath as the entity type. Handle is
 * not overridden, so the whole create step comes from the CreateCommandHandler base. This class
 * only steers the base by returning the task path repository from GetCRUDDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
	public class CreateAgentTaskPathCommandHandler : CreateCommandHandler<CreateAgentTaskPathCommand, Domain.Entities.AgentsInventory.AgentTaskPath>, IRequestHandler<CreateAgentTaskPathCommand, ICommandResult>
	{
		public CreateAgentTaskPathCommandHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) { }

		protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.AgentTaskPath> GetCRUDDAORepository()
		{
			return _context.AgentTaskPathRepository;
		}
	}
}
