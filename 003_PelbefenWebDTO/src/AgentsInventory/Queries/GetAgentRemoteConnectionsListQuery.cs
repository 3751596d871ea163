/*
 * MediatR request for one agent's remote connections list, answered with ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAgentRemoteConnectionsListQuery : IRequest<ICommandResult>
{
    public Guid AgentId { get; set; }
}
