/*
 * Request carrying an int AgentId, not the Guid AgentId used elsewhere, answered with
 * ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetItmAgentIdByAgentIdQuery : IRequest<ICommandResult>
{
    public int AgentId { get; set; }
}
