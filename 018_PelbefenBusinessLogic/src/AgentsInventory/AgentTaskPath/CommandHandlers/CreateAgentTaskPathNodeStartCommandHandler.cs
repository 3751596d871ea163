/*
 * Adds the start node to an agent task path and returns its new id. It ignores the base create
 * mapping and builds the node directly.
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

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers;

public class CreateAgentTaskPathNodeStartCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateAgentTaskPathNodeStartCommand, AgentTaskPathNode>(context, mapper)
{
    protected override ICRUDDAORepository<AgentTaskPathNode> GetCRUDDAORepository() => _context.AgentTaskPathNodeRepository;
        

    public override async Task<ICommandResult> Handle(CreateAgentTaskPathNodeStartCommand request, CancellationToken cancellationToken)
    {
        // The start node always sits at position (0, 0) and carries the fixed name "Start". No
        // field from the request is used except the path id.
        var node = new AgentTaskPathNode
        {
            Id = Guid.NewGuid(),
            AgentTaskPathId = request.AgentTaskPathId,
            X = 0,
            Y = 0,
            Name = "Start"
        };

        await GetCRUDDAORepository().AddAsync(node);
        // Commits at once, so the returned id refers to a saved node.
        await _context.CommitAsync();

        return new CommandResult(node.Id);
    }
}
