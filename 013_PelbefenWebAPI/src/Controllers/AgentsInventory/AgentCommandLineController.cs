using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.API.Hubs;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    /// <summary>
    /// Runs a command line on a connected agent through its hub and answers the agent's result
    /// (the route the console's AgentCommandLineClient calls); an agent that is not connected
    /// answers a server error.
    /// </summary>
    [Route("api/AgentsInventory/[controller]")]
    [Authorize]
    [ApiController]
    public class AgentCommandLineController : BaseController
    {
        private readonly IAgentHubService agentHubService;

        public AgentCommandLineController(DAOContext context, IMediator mediator, IAgentHubService agentHubService) : base(context, mediator)
        {
            this.agentHubService = agentHubService;
        }

        [HttpPost("Execute")]
        public async Task<IActionResult> Execute([FromQuery] Guid agentId, [FromBody] RemoteCommandLineExecuteRequestDto request)
        {
            // As for a chat message, an agent that is not connected answers a server error status.
            if (this.agentHubService.GetConnectedAgentIds(new List<Guid> { agentId }).Count == 0)
                return GetResult(new CommandResult(Pelbefen.Utilities.ResultStatus.InternalServerError));
            var person = (await this._context.PersonDAORepository.GetAsync(this.User.GetId())).Data.FirstOrDefault();
            request.RequestAuthor = person?.FullName ?? this.User.Identity?.Name;
            var response = await this.agentHubService.ExecuteCommandLine(agentId, request);
            return GetResult(new CommandResult(response.CommandStatus)
            {
                Data = response.Data is null ? null : new List<RemoteCommandLineExecuteResultDto>() { response.Data },
            });
        }
    }
}
