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
    /// Sends a chat message to a connected agent through its hub (the route the console's
    /// AgentChatClient calls); an agent that is not connected answers a server error.
    /// </summary>
    [Route("api/AgentsInventory/[controller]")]
    [Authorize]
    [ApiController]
    public class AgentChatController : BaseController
    {
        private readonly IAgentHubService agentHubService;

        public AgentChatController(DAOContext context, IMediator mediator, IAgentHubService agentHubService) : base(context, mediator)
        {
            this.agentHubService = agentHubService;
        }

        [HttpPost("Send")]
        public async Task<IActionResult> Send([FromQuery] Guid agentId, [FromBody] RemoteChatMessageRequestDto request)
        {
            var person = (await this._context.PersonDAORepository.GetAsync(this.User.GetId())).Data.FirstOrDefault();
            request.RequestAuthor = person?.FullName ?? this.User.Identity?.Name;
            var response = await this.agentHubService.SendChatMessage(agentId, request);
            return GetResult(new CommandResult(response.CommandStatus));
        }
    }
}
