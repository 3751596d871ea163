/*
 * Removes one node from an agent task path together with every connection where it is a child or a
 * parent. The node is loaded with both connection collections, each connection is removed, then
 * the node itself, and one commit saves it all.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
    public class RemoveAgentTaskPahtNodeCommandHandler(DAOContext context, IMapper mapper)
        : DeleteCommandHandler<RemoveAgentTaskPahtNodeCommand, AgentTaskPathNode>(context, mapper)
    {
        protected override ICRUDDAORepository<AgentTaskPathNode>
            GetCRUDDAORepository() => _context.AgentTaskPathNodeRepository;

        public override async Task<ICommandResult> Handle(RemoveAgentTaskPahtNodeCommand request, CancellationToken cancellationToken)
        {
            // Loading both connection collections with the node lets the handler find every
            // connection attached to it without a separate query.
            var dataQuery = new DataQuery()
                .AddWith(nameof(AgentTaskPathNode.ChildConnections))
                .AddWith(nameof(AgentTaskPathNode.ParentConnections));
            var dataAccessResult = await GetCRUDDAORepository().GetAsync(request.Id, dataQuery);
            var dao = dataAccessResult.Data.FirstOrDefault();
            
            // Both collections are emptied before the node is removed, so no saved connection is
            // left pointing at the deleted node.
            foreach (var connection in dao.ChildConnections)
                await _context.AgentTaskPathNodeConnectionRepository.RemoveAsync(connection.Id);
            
            foreach (var connection in dao.ParentConnections)
                await _context.AgentTaskPathNodeConnectionRepository.RemoveAsync(connection.Id);

            await GetCRUDDAORepository().RemoveAsync(dao.Id);

            // The connection and node removals are saved together here.
            await _context.CommitAsync();

            return new CommandResult(dao.Id);
        }
    }
}
