/*
 * Request keyed by an int ITMAgentId rather than a Guid, answered with ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAgentTeamViewerIdQuery : IRequest<ICommandResult>
{
    public int ITMAgentId { get; set; }
}
