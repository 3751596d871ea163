/*
 * Records a log entry for a scheduled agent task action. Its single endpoint, a POST to the
 * controller root, forwards the body command through MediatR and answers via CreateResult. Unlike
 * the other controllers here it carries [Authorize], so requests that fail authorization are
 * rejected before the action runs.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog.Queries;
using Pelbefen.Web.DTO.Common.Commands;


namespace Pelbefen.Web.API.Controllers.AgentsInventory
{

    [Route("api/AgentsInventory/[controller]")]
    [ApiController]
    [Authorize]
    public class AgentTaskScheduledActionLogController : BaseController
    {

        public AgentTaskScheduledActionLogController(
            DAOContext context,
            IMediator mediator
            ) : base(context, mediator)
        {
        }

        [HttpPost]
        public async Task<IActionResult> Create([FromBody] CreateAgentTaskScheduledActionLogCommand command)
        {
            ICommandResult m = await _mediator.Send(command);
            return CreateResult(m);
        }

    }
}
