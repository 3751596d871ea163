/*
 * Lists task queue entries for one agent. Handle overrides the base list behaviour: it calls
 * GetAllForAgentAsync on the queue repository directly, passing the agent Id, the requested Status
 * and the query object itself. GetReadDAORepository still names the same repository for the base
 * class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskQueues.QueryHandlers
{
	public class GetAgentTaskQueueForAgentHandler : GetListQueryHandler<GetAgentTaskQueueForAgent, AgentTaskQueue>
	{
		public GetAgentTaskQueueForAgentHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) { }

		protected override IReadDAORepository<AgentTaskQueue> GetReadDAORepository()
		{
			return _context.AgentTaskQueueRepository;
		}

		public override async Task<ICommandResult> Handle(GetAgentTaskQueueForAgent request, CancellationToken cancellationToken)
		{
			return new CommandResult(await _context.AgentTaskQueueRepository.GetAllForAgentAsync(request.AgentId, request.Status, request));
		}
	}
}
