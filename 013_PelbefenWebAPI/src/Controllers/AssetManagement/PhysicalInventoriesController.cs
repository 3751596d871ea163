/*
 * Exposes the physical-inventory HTTP endpoints under api/cmdb/PhysicalInventories, adding to the
 * list and single-item reads inherited from NewReadController. Each action takes a request object
 * bound from the body or the query string and hands it to MediatR, which dispatches it to the
 * handler registered for that request type. The handler's response then goes to one of the base
 * class's result helpers. The controller holds no state of its own: its dependencies go straight
 * to the base class, and where a route carries an id, that id is copied into the query object
 * before dispatch.
 */
namespace Pelbefen.Web.API.Controllers.AssetManagement
{
    using AutoMapper;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using MediatR;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;
    using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;

    /// <summary>
    /// Every action requires an authenticated caller. With [ApiController], a complex parameter
    /// without a source attribute binds from the request body, and an invalid model is rejected
    /// with a 400 before the action runs.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/cmdb/PhysicalInventories")]
    public class PhysicalInventoriesController : NewReadController<GetPhysicalInventoryListQuery, GetPhysicalInventoryQuery>
    {
        /// <summary>
        /// The three dependencies are only passed to the base; the actions below use the inherited
        /// _mediator.
        /// </summary>
        public PhysicalInventoriesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// The send, open, edit and close actions are POSTs that differ only in command type, and
        /// that type alone selects the MediatR handler that runs.
        /// </summary>
        [HttpPost("SendPhysicalInventorySheets")]
        public virtual async Task<IActionResult> SendPhysicalInventorySheets(SendPhysicalInventorySheetsCommand c)
        {
            var m = await _mediator.Send(c);

            return GetResult(m);
        }

        [HttpPost("OpenNewInventory")]
        public virtual async Task<IActionResult> OpenNewInventory(OpenNewPhysicalInventoryCommand c)
        {
            var m = await _mediator.Send(c);

            return GetResult(m);
        }

        [HttpPost("EditInventory")]
        public virtual async Task<IActionResult> EditInventory(UpdatePhysicalInventoryCommand c)
        {
            var m = await _mediator.Send(c);

            return GetResult(m);
        }

        [HttpPost("CloseInventory")]
        public virtual async Task<IActionResult> CloseInventory(ClosePhysicalInventoryCommand c)
        {
            var m = await _mediator.Send(c);

            return GetResult(m);
        }

        /// <summary>
        /// The path id overwrites any Id the binder already set from the query string, so the route
        /// value wins. The assignment has to come before Send, because the handler receives the
        /// object as it stands at that moment.
        /// </summary>
        [HttpGet("GetTeam/{id}", Name = "GetTeam")]
        public virtual async Task<IActionResult> Get(Guid id, [FromQuery] GetPhysicalInventoryTeamDefinitionQuery q)
        {
            q.Id = id;

            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        [HttpGet("GetTeamDefinitionList")]
        public virtual async Task<IActionResult> GetTeamDefinitionList([FromQuery] GetPhysicalInventoryTeamDefinitionListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        /// <summary>
        /// Same order as the team read: the path id goes into q.Id first, then the query is
        /// dispatched.
        /// </summary>
        [HttpGet("GetHeader/{id}", Name = "GetHeader")]
        public virtual async Task<IActionResult> GetHeader(Guid id, [FromQuery] GetPhysicalInventorySheetHeaderQuery q)
        {
            q.Id = id;

            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        [HttpGet("GetHeaderList")]
        public virtual async Task<IActionResult> GetHeaderList([FromQuery] GetPhysicalInventorySheetHeaderListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        [HttpGet("GetItemList")]
        public virtual async Task<IActionResult> GetItemList([FromQuery] GetPhysicalInventorySheetItemListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        /// <summary>
        /// Shares the item-list route family but uses its own query type, so MediatR sends it to a
        /// separate handler from GetItemList.
        /// </summary>
        [HttpGet("GetItemListForGrid")]
        public virtual async Task<IActionResult> GetItemListForGrid([FromQuery] GetPhysicalInventorySheetItemGridInlineListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        [HttpGet("GetAssetStateList")]
        public virtual async Task<IActionResult> GetAssetStateList([FromQuery] GetPhysicalInventoryAssetStateListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        /// <summary>
        /// The path id replaces any Id bound from the query string before the asset-state query is
        /// sent.
        /// </summary>
        [HttpGet("GetAssetState/{id}", Name = "GetAssetState")]
        public virtual async Task<IActionResult> GetAssetState(Guid id, [FromQuery] GetPhysicalInventoryAssetStateQuery q)
        {
            q.Id = id;

            var c = await _mediator.Send(q);

            return GetResult(c);
        }

        /// <summary>
        /// Unlike the other actions here, this one answers through the base class's CreateResult
        /// helper instead of GetResult.
        /// </summary>
        [HttpPost("CreateTeam")]
        public async Task<IActionResult> CreateTeam(CreatePhysicalInventoryTeamCommand c)
        {
            var m = await _mediator.Send(c);

            return CreateResult(m);
        }

        /// <summary>
        /// [FromBody] is stated here explicitly, while the POST commands above bind from the body
        /// by [ApiController] inference.
        /// </summary>
        [HttpPut("UpdateTeam")]
        public virtual async Task<IActionResult> UpdateTeam([FromBody] UpdatePhysicalInventoryTeamCommand c)
        {
            var m = await _mediator.Send(c);

            return GetResult(m);
        }

        [HttpDelete("RemoveTeam/{id}", Name = "RemoveTeam")]
        public virtual async Task<IActionResult> RemoveTeam(Guid id)
        {
            // The remove command is built from the path id alone, so a DELETE needs no body; the
            // outcome goes through DeleteResult.
            var c = new RemovePhysicalInventoryTeamCommand { Id = id };
            var m = await _mediator.Send(c);

            return DeleteResult(m);
        }

        /// <summary>
        /// The query is bound from the query string and sent as-is to its own grid-list handler.
        /// </summary>
        [HttpGet("GetAllForGrid")]
        public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetPhysicalInventoryForGridListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }
    }
}
