/*
 * Relays a chat message from the console to a remote agent through the API client. The browser
 * gets an empty 200 when the remote send succeeds, otherwise a 400 carrying the server's formatted
 * messages.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class AgentChatController : BaseHorizonController
    {
        public AgentChatController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper) { }

        [HttpPost]
        public virtual async Task<ActionResult> Send(Guid agentId, Guid conversationId, string recipient, string text)
        {
            var result = await apiContext.AgentChat.Send(agentId, conversationId, recipient, text);
            if (result.IsSuccess)
            {
                return Ok();
            }
            // If the failed result has no metadata, the null-conditional chain falls back to a
            // fixed text, so the 400 always has a body.
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "Remote chat failed");
        }
    }
}
