/*
 * Exposes one authenticated GET endpoint, api/Extensions/VMWare/GetHosts, which binds a host-list
 * query from the query string, sends it through MediatR and returns the result as an HTTP
 * response.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.VMWare.Queries;

namespace Pelbefen.Web.API.Controllers.Extensions
{
    [Route("api/Extensions/VMWare")]
    [ApiController]
    [Authorize]
    public class VMWareController : BaseController
    {
        public VMWareController(DAOContext context, IMediator mediator) :
            base(context, mediator)
        { }

        // GET: api/<VMWareController>/GetHosts
        [HttpGet("GetHosts")]
        public async Task<IActionResult> GetHosts([FromQuery] GetVMWareHostListQuery q)
        {
            var result = await _mediator.Send(q);
            // This class declares no GetResult, so the call uses the one inherited from
            // BaseController.
            return GetResult(result);
        }
    }
}
