/*
 * Adds HTTP update and delete endpoints for CI type form attributes to the read endpoints
 * inherited from the generic base controller. Each action sends a command through MediatR and
 * turns the returned status into an HTTP response. OK becomes a success code. Any other status is
 * cast directly to an integer status code, with the prepared result as the body.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;

using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Commands;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;



namespace Pelbefen.Web.API.Controllers.CMDB
{
    [Route("api/cmdb/assetciTypeFormAttributes")]
    [ApiController]
    [Authorize]
    public class AssetCITypeFormAttributesController : NewReadController<GetAssetCITypeFormAttributeListQuery, GetAssetCITypeFormAttributeQuery>
    {
        public AssetCITypeFormAttributesController(
            DAOContext context,
            IMediator mediator,
            IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpPut("{id}")]
        public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetCITypeFormAttributesCommand command)
        {
            var res = await _mediator.Send(command);

            if (res.CommandStatus != ResultStatus.OK)
            {
                // The ResultStatus value itself becomes the HTTP status code, so each non-OK
                // member must map to a valid HTTP code.
                return StatusCode((int)res.CommandStatus, PrepareResult(res));
            }

            // A successful update returns 200 with no body, even though a result was produced.
            return Ok();
        }

        [HttpDelete("{id}")]
        public virtual async Task<IActionResult> Delete(Guid id)
        {
            // The delete command carries only the route id, since the request has no body.
            var command = new DeleteAssetCITypeFormAttributeCommand { Id = id };
            var result = await _mediator.Send(command);

            return DeleteResult(result);
        }

        private IActionResult DeleteResult(ICommandResult result)
        {
            var prepareResult = PrepareResult(result);

            // On success, 204 No Content is returned and the prepared result is discarded.
            if (result.CommandStatus == ResultStatus.OK)
            {
                return NoContent();
            }

            return StatusCode((int)result.CommandStatus, prepareResult);
        }
    }
}
