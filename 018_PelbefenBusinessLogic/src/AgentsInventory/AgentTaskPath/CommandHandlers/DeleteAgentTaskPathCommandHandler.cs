/*
 * Deletes an agent task path along with all its node connections and nodes. It removes the
 * connections first, then the nodes, then the path, all as pending removals. A single CommitAsync
 * at the end saves them together. The result carries the id of the path read before deletion.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
    public class DeleteAgentTaskPathCommandHandler(DAOContext context, IMapper mapper)
        : DeleteCommandHandler<DeleteAgentTaskPathCommand, Domain.Entities.AgentsInventory.AgentTaskPath>(context,
            mapper)
    {
        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.AgentTaskPath>
            GetCRUDDAORepository() => _context.AgentTaskPathRepository;

        public override async Task<ICommandResult> Handle(DeleteAgentTaskPathCommand request,
            CancellationToken cancellationToken)
        {
            // Fetch the task path
            var dataAccessResult = await GetCRUDDAORepository()
                .GetAsync(request.Id);
            // The path is read before anything is removed, and its Id becomes the command result.
            var dao = dataAccessResult.Data.FirstOrDefault();

            // Delete nodes and connections related to the task path
            var connections = (await _context.AgentTaskPathNodeConnectionRepository.GetAllFromAgentTaskPathAsync(request.Id, new()))
                .Data;
            // Removes every connection belonging to the path before its nodes, one RemoveAsync
            // call per connection id.
            foreach (var conn in connections) 
                await _context.AgentTaskPathNodeConnectionRepository.RemoveAsync(conn.Id);

            var nodes = (await _context.AgentTaskPathNodeRepository.GetAllForPathAsync(request.Id, new()))
                .Data;
            // Removes the nodes only after their connections have been marked for removal.
            foreach (var node in nodes)
                await _context.AgentTaskPathNodeRepository.RemoveAsync(node.Id);

            // Finally, remove the task path itself
            await GetCRUDDAORepository().RemoveAsync(request.Id);
            // All removals so far are pending, and this one commit saves the whole delete.
            await _context.CommitAsync();

            return new CommandResult(dao.Id);
        }
    }
}
