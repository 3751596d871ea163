/*
 * Answers a remote-desktop info query for one agent by asking the injected hub service, then wraps
 * the reply in a data-access result inside a command result; no database context is involved.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAgentDesktopRemoteDesktopInfoQueryHandler : IRequestHandler<GetAgentDesktopRemoteDesktopInfoQuery, ICommandResult>
    {
        private readonly IAgentHubService hubService;

        public GetAgentDesktopRemoteDesktopInfoQueryHandler(IAgentHubService hubService)
        {
            this.hubService = hubService;
        }

        public async Task<ICommandResult> Handle(GetAgentDesktopRemoteDesktopInfoQuery request, CancellationToken cancellationToken)
        {
            // The hub's reply is passed through unchanged, so the repository-free path has no
            // lookup or validation of its own.
            var info = await hubService.GetRemoteDesktopInfo(request.AgentId);
            return new CommandResult(new DataAccessResult<RemoteDesktopInfoDto>(info));
        }
    }
}
