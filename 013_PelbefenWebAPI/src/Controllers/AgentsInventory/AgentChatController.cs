using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.API.Hubs;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    /// <summary>
    /// Sends a chat message to a connected agent through its hub (the route the console's
    /// AgentChatClient calls); an agent that is not connected answers a server error. An agent's
    /// reply, posted to Receive with its session's token, goes to the conversation's operators.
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

        [HttpPost("Receive")]
        public async Task<IActionResult> Receive([FromServices] IItemChangeHubService itemChangeHubService, [FromBody] RemoteChatMessageDto message)
        {
            await itemChangeHubService.RemoteChatMessageReceived(message.ConversationId, message.AuthorName, message.Text, message.SentAt);
            return GetResult(new CommandResult(ResultStatus.OK));
        }
    }
}
