/*
 * Returns the nodes of one agent task path without going through the generic handler bases. Handle
 * passes the query's AgentTaskPathId, together with the whole query object, to GetAllForPathAsync
 * on the node repository. It then wraps whatever comes back in a CommandResult. The injected
 * context is the handler's only state.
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
using MediatR;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.QueryHandlers
{
	public class GetAgentTaskNodeListQueryHandler : IRequestHandler<GetAgentTaskNodeListQuery, ICommandResult>
	{
		private readonly DAOContext context;

		public GetAgentTaskNodeListQueryHandler(DAOContext context)
		{
			this.context = context;
		}

		public async Task<ICommandResult> Handle(GetAgentTaskNodeListQuery request, CancellationToken cancellationToken)
		{
			return new CommandResult(await context.AgentTaskPathNodeRepository.GetAllForPathAsync(request.AgentTaskPathId, request));
		}
	}
}
