/*
 * Returns a single node connection by Id, bypassing the generic handler bases. Handle passes
 * request.Id and the whole query object to GetAsync on the connection repository. It wraps the
 * answer in a CommandResult as is, so a lookup that finds nothing is returned in the same shape as
 * a hit.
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
	public class GetAgentTaskPathNodeConnectionQueryHandler : IRequestHandler<GetAgentTaskPathNodeConnectionQuery, ICommandResult>
	{
		private readonly DAOContext context;

		public GetAgentTaskPathNodeConnectionQueryHandler(DAOContext context)
		{
			this.context = context;
		}

		public async Task<ICommandResult> Handle(GetAgentTaskPathNodeConnectionQuery request, CancellationToken cancellationToken)
		{
			return new CommandResult(await context.AgentTaskPathNodeConnectionRepository.GetAsync(request.Id, request));
		}
	}
}
