/*
 * Manages logs of scheduled agent task runs, using the generic CRUD base for the five standard
 * requests plus two extra routes. AllForGrid returns a grid-oriented list through GetResult, and
 * StartForQueue sends a start command built from the request body.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{

    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    public class AgentTaskScheduledLogController : NewCRUDController<GetAgentTaskScheduledLogListQuery, GetAgentTaskScheduledLogQuery, CreateAgentTaskScheduledLogCommand, UpdateAgentTaskScheduledLogCommand, DeleteAgentTaskScheduledLogCommand>
    {
        public AgentTaskScheduledLogController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("AllForGrid")]
        public async Task<IActionResult> AllForGrid([FromQuery] GetAgentTaskScheduledLogInlineListQuery q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }

        /// <summary>
        /// Answers through CreateResult rather than GetResult, the same result helper the create
        /// endpoints in these controllers use, so starting a run is reported like a created record.
        /// </summary>
        [HttpPost("StartForQueue")]
        public async Task<IActionResult> StartForQueue([FromBody] StartAgentTaskScheduledLogCommand command)
        {
            ICommandResult m = await _mediator.Send(command);
            return CreateResult(m);
        }
    }
}
