/*
 * Removes every connection between two path nodes, chosen by FromId and ToId instead of by
 * connection id. It answers NotFound when no connection matches, and otherwise commits the
 * removals and returns the first connection's id.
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
    public class RemoveAgentTaskPathNodeConnectionCommandHandler(DAOContext context, IMapper mapper)
        : DeleteCommandHandler<RemoveAgentTaskPathNodeConnectionCommand, AgentTaskPathNodeConnection>(context,
            mapper)
    {
        protected override ICRUDDAORepository<AgentTaskPathNodeConnection>
            GetCRUDDAORepository() => _context.AgentTaskPathNodeConnectionRepository;

        public override async Task<ICommandResult> Handle(RemoveAgentTaskPathNodeConnectionCommand request,
            CancellationToken cancellationToken)
        {
            // More than one connection can match the same FromId and ToId pair, so a list is
            // fetched.
            var connections = (await _context.AgentTaskPathNodeConnectionRepository.GetAllAsync(request.FromId,
                    request.ToId, new()))
                .Data;
            // A null or empty result returns NotFound with a message, and nothing is removed or
            // committed.
            if (connections == null || !connections.Any())
                return new CommandResult(Utilities.ResultStatus.NotFound, "Connection not found");
            foreach (var connection in connections)
                await _context.AgentTaskPathNodeConnectionRepository.RemoveAsync(connection.Id);

            await _context.CommitAsync();

            // With several matches, only the first removed connection's id is reported. For
            // example, two matches [c1, c2] return c1.
            return new CommandResult(connections.First().Id);
        }
    }
}
