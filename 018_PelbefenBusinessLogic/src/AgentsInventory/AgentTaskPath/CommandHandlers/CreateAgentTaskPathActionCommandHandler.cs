/*
 * Creates one action node in an agent task path and, when the request names a parent node, also
 * creates the connection that links that parent to the new node. Handle replaces the base create
 * flow. It builds the node by hand from the request fields and queues the optional connection in
 * the connection repository. It then queues the node in the repository returned by
 * GetCRUDDAORepository and saves both through the shared context with one commit.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
	public class CreateAgentTaskPathActionCommandHandler : CreateCommandHandler<CreateAgentTaskPathActionCommand, AgentTaskPathNode>
	{
		public CreateAgentTaskPathActionCommandHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) { }

		protected override ICRUDDAORepository<AgentTaskPathNode> GetCRUDDAORepository()
		{
			return _context.AgentTaskPathNodeRepository;
		}

		public override async Task<ICommandResult> Handle(CreateAgentTaskPathActionCommand request, CancellationToken cancellationToken)
		{
			// The node Id is generated here, before anything is saved, so the connection below can
			// point at it as ChildNodeId.
			var node = new AgentTaskPathNode()
			{
				Id = Guid.NewGuid(),
				AgentActionDefinitionId = request.AgentActionDefinitionId,
				AgentTaskPathId = request.AgentTaskPathId,
				X = request.X,
				Y = request.Y,
				Name = request.Name,
				ContinueOnError = request.ContinueOnError,
				Enabled = request.Enabled,
				Timeout = request.Timeout,
				ExecutionSession = request.ExecutionSession,
				ExecutionMode = request.ExecutionMode
			};

			// With no ParentNodeId only the node is added, and request.Condition is not used.
			if (request.ParentNodeId != null)
			{
				var connection = new AgentTaskPathNodeConnection()
				{
					Id = Guid.NewGuid(),
					ParentNodeId = request.ParentNodeId.Value,
					ChildNodeId = node.Id,
					Condition = request.Condition
				};

				await this._context.AgentTaskPathNodeConnectionRepository.AddAsync(connection);
			}

			await GetCRUDDAORepository().AddAsync(node);
			// The connection is queued first, but nothing is written until this single commit,
			// which saves the connection and the node together.
			await _context.CommitAsync();

			return new CommandResult(node.Id);
		}
	}
}
