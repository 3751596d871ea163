/*
 * Serves an agent's task queue. The list endpoint works out which agent the caller is and queries
 * only that agent's queue. The status endpoint forwards its update command unchanged and answers
 * through UpdateResult.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues.Queries;
using Pelbefen.Web.DTO.Common.Commands;


namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class AgentTaskQueueController : BaseController
    {
        /// <summary>
        /// Maps the calling user to an agent id, looked up through the shared DAOContext on each
        /// request.
        /// </summary>
        private readonly ICallingUserService callingUserService;

        public AgentTaskQueueController(
            ICallingUserService callingUserService,
            DAOContext context,
            IMediator mediator
            ) : base(context, mediator)
        {
            this.callingUserService = callingUserService;
        }

        [HttpGet("GetAllForAgent")]
        public async Task<IActionResult> GetAllForAgent([FromQuery] GetAgentTaskQueueForAgent query)
        {
            // A null id means the caller has no agent, so the request is refused with 400. Without
            // this check, agentId.Value below would throw InvalidOperationException.
            Guid? agentId = await callingUserService.GetAgentIdAsync(_context);

            if (agentId == null)
            {
                return BadRequest("This api is only avalaible for agent");
            }

            // Overwrites any AgentId sent in the query string, so the result always belongs to the
            // caller's own agent.
            query.AgentId = agentId.Value;

            ICommandResult m = await _mediator.Send(query);
            return GetResult(m);
        }

        [HttpPut("UpdateStatus")]
        public virtual async Task<IActionResult> UpdateStatus([FromBody] UpdateTaskQueueStatusCommand command)
        {
            ICommandResult m = await _mediator.Send(command);
            return UpdateResult(m);
        }
    }
}
