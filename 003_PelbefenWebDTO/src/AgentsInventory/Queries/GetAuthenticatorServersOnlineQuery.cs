/*
 * Request keyed by a DralaDexId Guid, answered with an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAuthenticatorServersOnlineQuery : IRequest<ICommandResult>
{
    public Guid DralaDexId { get; set; }
}
