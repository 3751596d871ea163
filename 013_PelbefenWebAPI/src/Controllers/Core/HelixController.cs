/*
 * Serves a single authorized GET that binds a GetRemoteConnectionIdQuery from the query string,
 * sends it through MediatR and hands the handler's result to the base GetResult helper. It uses
 * the plain base controller, so it gets no mapper.
 */
using Pelbefen.DataAccess.Core.Context;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.Helix.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    [Route("api/Core/[controller]")]
    [Authorize]
    [ApiController]
    public class HelixController : BaseController
    {
        public HelixController(DAOContext context, IMediator mediator) : base(context, mediator)
        {
        }

        [HttpGet("GetRemoteConnectionId")]
        public async Task<IActionResult> GetRemoteConnectionId([FromQuery] GetRemoteConnectionIdQuery query)
        {
            // Awaits Send directly, without the Task.FromResult wrapping used by the other
            // controllers; the outcome is the same.
            var resultObject = await _mediator.Send(query);
            return GetResult(resultObject);
        }
    }
}
