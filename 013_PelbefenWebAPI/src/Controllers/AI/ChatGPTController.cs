/*
 * Forwards chat and file-upload requests to MediatR handlers and turns their replies into HTTP
 * responses under api/AI/ChatGPT. The [controller] token in the route takes the class name without
 * its Controller suffix.
 */
using System.Threading.Tasks;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.ExternalCommunication.GoogleApi;
using Pelbefen.Web.DTO.AI.ChatGPT.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AI.ChatGPT.Commands;

namespace Pelbefen.Web.API.Controllers.AI;

[ApiController]
[Route("api/AI/[controller]")]
[Authorize()]
public class ChatGPTController : BaseController
{
    public ChatGPTController(DAOContext context, IMediator mediator) : base(context, mediator)
    {
    }


    [HttpPost("SendMessageAndGetResponse")]
    public virtual async Task<IActionResult> SendMessageAndGetResponse([FromBody] SendMessageAndGetResponseCommand c)
    {
        var result = await _mediator.Send(c);

        // A null handler result is the only failure this action checks for, and it produces a 500
        // with no body. Any non-null result returns the request's own prompt next to the response
        // text.
        if (result != null)
        {
            return StatusCode(200, new { Prompt = c.Prompt, Response = result.Response });
        }

        return StatusCode(500, null);
    }

    [HttpPost("UploadFileForFileTune")]
    public virtual async Task<IActionResult> UploadFileForFileTune([FromBody] UploadFileForFileTuneCommand c)
    {
        var result = await _mediator.Send(c);
        return StatusCode(200, result);
    }
}
