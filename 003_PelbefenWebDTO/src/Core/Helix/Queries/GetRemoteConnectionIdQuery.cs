/*
 * MediatR request answered with an ICommandResult. It names an ITM agent by integer id and an ITM
 * action by name.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Helix.Queries
{
    public class GetRemoteConnectionIdQuery : IRequest<ICommandResult>
    {
        public int ITMAgentId { get; set; }
        public string ITMActionName { get; set; }
    }
}
