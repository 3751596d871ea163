/*
 * Sends authenticated chatbot messages to a MediatR handler. It also exposes one anonymous test
 * endpoint that replies in a webhook's format without dispatching anything.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AI.Chatbot.Commands;
using Pelbefen.Web.DTO.AI.Chatbot.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Directory = System.IO.Directory;

namespace Pelbefen.Web.API.Controllers.AI;

[ApiController]
[Route("api/AI/Chatbot")]
[Authorize()]
public class ChatbotController : BaseController
{
    public ChatbotController(DAOContext context, IMediator mediator) : base(context, mediator)
    {

    }


    [HttpPost("PostMessage")]
    public virtual async Task<IActionResult> PostMessage([FromBody] PostMessageCommand command)
    {
        ICommandResult r = await _mediator.Send(command);
        return CreateResult(r);
    }


    /// <summary>
    /// [AllowAnonymous] overrides the class-level [Authorize], so this action answers without
    /// credentials. It never uses the mediator and builds its reply from the request's SessionId
    /// and Message inside a fixed sentence.
    /// </summary>
    [HttpPost("WebhookTest")]
    [AllowAnonymous]
    public virtual async Task<IActionResult> WebhookTest([FromBody] PostMessageToWebhookCommand command)
    {

        return Json(new ResponseFromWebhookDto() { Output = $"Drogi {command.SessionId}, czy dobrze rozumiem: {command.Message}?" });
    }
}
