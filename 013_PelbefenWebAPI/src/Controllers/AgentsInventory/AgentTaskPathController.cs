/*
 * Exposes HTTP endpoints under api/AgentsInventory/AgentTaskPath for editing an agent task path as
 * nodes and the connections between them. This sits on top of the list, single-item, create,
 * update and delete handling that the generic base controller wires up from its five request
 * types. Each action binds one request object, sends it through MediatR and hands the returned
 * ICommandResult to the inherited GetResult. The controller therefore keeps no state of its own
 * and differs per action only in the request type and where it is read from.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    public class AgentTaskPathController : NewCRUDController<GetAgentTaskPathListQuery, GetAgentTaskPathQuery, CreateAgentTaskPathCommand, UpdateAgentTaskPathCommand, DeleteAgentTaskPathCommand>
    {
        public AgentTaskPathController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Query-string values bind onto the properties of the query object. The same bind, send
        /// and GetResult steps repeat for every action below, so behaviour differs only in which
        /// handler MediatR routes each request type to.
        /// </summary>
        [HttpGet("GetAllNodes")]
        public async Task<IActionResult> GetAllNodes([FromQuery] GetAgentTaskNodeListQuery q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        [HttpGet("GetAllConnections")]
        public async Task<IActionResult> GetAllConnections([FromQuery] GetAgentTaskPathNodeConnectionListQuery q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        [HttpGet("GetConnection")]
        public async Task<IActionResult> GetConnection([FromQuery] GetAgentTaskPathNodeConnectionQuery q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        [HttpGet("GetNode")]
        public async Task<IActionResult> GetNode([FromQuery] GetAgentTaskPathNodeQuery q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        /// <summary>
        /// Actions and start nodes are created through separate command types and routes, so
        /// MediatR dispatches them to different handlers even though the controller code for both
        /// is identical.
        /// </summary>
        [HttpPost("CreateAgentTaskPathAction")]
        public async Task<IActionResult> CreateAgentTaskPathAction([FromBody] CreateAgentTaskPathActionCommand q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        [HttpPost("CreateAgentTaskPathNodeStart")]
        public async Task<IActionResult> CreateAgentTaskPathNodeStart([FromBody] CreateAgentTaskPathNodeStartCommand q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        [HttpPost("UpdateAgentTaskPathAction")]
        public async Task<IActionResult> UpdateAgentTaskPathAction([FromBody] UpdateAgentTaskPathActionCommand q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        [HttpPost("CreateNodeConnection")]
        public async Task<IActionResult> CreateNodeConnection([FromBody] CreateAgentTaskPathConnectionCommand q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        [HttpPut("UpdateNodeConnection")]
        public async Task<IActionResult> UpdateNodeConnection([FromBody] UpdateAgentTaskPathConnectionCommand q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        [HttpPost("UpdateNodePositions")]
        public async Task<IActionResult> UpdateNodePositions([FromBody] UpdateAgentTaskPathNodePositionsCommand q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        /// <summary>
        /// The node id comes from the URL segment and is copied into a new command because this
        /// action reads no body. An id that does not parse as a Guid makes model binding fail,
        /// which [ApiController] turns into a 400 before the action runs.
        /// </summary>
        [HttpDelete("RemoveNode/{id}")]
        public async Task<IActionResult> RemoveNode(Guid id)
        {
            RemoveAgentTaskPahtNodeCommand c = new() { Id = id };
            ICommandResult m = await _mediator.Send(c);
            return GetResult(m);
        }

        /// <summary>
        /// Unlike RemoveNode, the connection to delete is identified by query-string values bound
        /// onto the command rather than by a route segment.
        /// </summary>
        [HttpDelete("RemoveNodeConnection")]
        public async Task<IActionResult> RemoveNodeConnection([FromQuery] RemoveAgentTaskPathNodeConnectionCommand q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }
    }
}
