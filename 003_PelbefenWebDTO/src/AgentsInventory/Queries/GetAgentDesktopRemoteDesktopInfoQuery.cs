/*
 * MediatR request for one agent's remote desktop info, answered with an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAgentDesktopRemoteDesktopInfoQuery : IRequest<ICommandResult>
{
    public Guid AgentId { get; set; }
}
