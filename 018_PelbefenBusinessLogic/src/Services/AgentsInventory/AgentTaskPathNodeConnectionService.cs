using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;

namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

/// <summary>
/// Links two nodes of an agent task path; the caller commits.
/// </summary>
public class AgentTaskPathNodeConnectionService
{
    /// <summary>
    /// Adds the connection FromId -> ToId with its condition and returns its id. Both nodes must
    /// exist and differ, and the same link may not be added twice.
    /// </summary>
    public async Task<CommandResult> CreateConnection(DAOContext context, CreateAgentTaskPathConnectionCommand request)
    {
        if (request.FromId == request.ToId)
        {
            return new CommandResult(ResultStatus.Forbidden, "A node cannot be connected to itself.");
        }

        var queryOptions = new DataQuery().AddWith(nameof(AgentTaskPathNode.ChildConnections));
        var fromNode = (await context.AgentTaskPathNodeRepository.GetAsync(request.FromId, queryOptions)).Data.FirstOrDefault();
        var toNode = (await context.AgentTaskPathNodeRepository.GetAsync(request.ToId, new DataQuery())).Data.FirstOrDefault();
        if (fromNode == null || toNode == null)
        {
            return new CommandResult(ResultStatus.NotFound, "Node not found.");
        }

        if (fromNode.ChildConnections != null && fromNode.ChildConnections.Any(x => x.ChildNodeId == toNode.Id))
        {
            return new CommandResult(ResultStatus.Conflict, "The nodes are already connected.");
        }

        var connection = new AgentTaskPathNodeConnection
        {
            Id = Guid.NewGuid(),
            ParentNodeId = fromNode.Id,
            ChildNodeId = toNode.Id,
            Condition = request.Condition
        };

        await context.AgentTaskPathNodeConnectionRepository.AddAsync(connection);

        return new CommandResult(connection.Id);
    }
}
