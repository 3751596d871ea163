/*
 * Offers read access to scheduled agent tasks: list and single-item handling come from the generic
 * read base through its two query types. AllForGrid adds a second list form whose query string
 * binds onto GetAgentTaskScheduledInlineListQuery and goes through MediatR to GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{

    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    public class AgentTaskScheduledController : NewReadController<GetAgentTaskScheduledListQuery, GetAgentTaskScheduledQuery>
    {
        public AgentTaskScheduledController(DAOContext context, IMediator mediator, IMapper mapper) : base(context: context, mediator: mediator, mapper)
        {
        }

        [HttpGet("AllForGrid")]
        public async Task<IActionResult> AllForGrid([FromQuery] GetAgentTaskScheduledInlineListQuery q)
        {
            ICommandResult m = await _mediator.Send(q);
            return GetResult(m);
        }
    }
}
