/*
 * Creates a connection between two task path nodes by handing the request and the shared context
 * to a new AgentTaskPathNodeConnectionService. The handler commits only when the service reports
 * OK. Because the service works on the same context, anything it adds stays pending until the
 * CommitAsync here. On any other status the service's own result is returned unchanged and nothing
 * is saved.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
	public class CreateAgentTaskPathConnectionCommandHandler : CreateCommandHandler<CreateAgentTaskPathConnectionCommand, AgentTaskPathNodeConnection>
	{
		public CreateAgentTaskPathConnectionCommandHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) { }

		protected override ICRUDDAORepository<AgentTaskPathNodeConnection> GetCRUDDAORepository()
		{
			return _context.AgentTaskPathNodeConnectionRepository;
		}

		public override async Task<ICommandResult> Handle(CreateAgentTaskPathConnectionCommand request, CancellationToken cancellationToken)
		{
			var service = new AgentTaskPathNodeConnectionService();
			var result = await service.CreateConnection(_context, request);

			if (result.CommandStatus != Utilities.ResultStatus.OK)
			{
				return result;
			}

			await _context.CommitAsync();
			// A new CommandResult is built from the service's Id alone rather than returning the
			// service result itself.
			return new CommandResult(result.Id!.Value);
		}
	}
}
