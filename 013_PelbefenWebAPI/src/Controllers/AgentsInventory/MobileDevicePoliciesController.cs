/*
 * Exposes mobile device policy records over HTTP under api/AgentsInventory/MobileDevicePolicies.
 * List, get, create, update and delete come from NewCRUDController through its five generic query
 * and command types. This class adds linking a policy to an agent and unlinking it; each builds or
 * receives a command, sends it through the mediator and shapes the reply with an inherited
 * response helper.
 */
using System;
using System.Threading.Tasks;

using MediatR;

using Microsoft.AspNetCore.Mvc;

using AutoMapper;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Commands;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands;
namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class MobileDevicePoliciesController : NewCRUDController<
        GetMobileDevicePolicyListQuery, GetMobileDevicePolicyQuery,
        CreateMobileDevicePolicyCommand, UpdateMobileDevicePolicyCommand, DeleteMobileDevicePolicyCommand>
    {
        public MobileDevicePoliciesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {

        }

        /// <summary>
        /// Sends the assignment command from the JSON body to the mediator unchanged and wraps the
        /// outcome with the inherited CreateResult.
        /// </summary>
        [HttpPost("AssignToAgent")]
        public virtual async Task<IActionResult> AssignToAgent([FromBody] AssignMobileDevicePolicyToAgentCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }


        /// <summary>
        /// Both ids come from the path, so no body is read; a segment that is not a Guid fails
        /// binding, and [ApiController] answers 400 before the action runs.
        /// </summary>
        [HttpDelete("RemoveAgentAssignment/{agentId}/{policyId}")]
        public virtual async Task<IActionResult> RemoveAgentAssignment(Guid agentId, Guid policyId)
        {
            var command = new RemoveAssigmentPolicyToAgentCommand{ AgentId=agentId, MobileDevicePolicyId=policyId};
            var result = await _mediator.Send(command);
            // Removal is answered through DeleteResult, not CreateResult, so it gets the base
            // class's delete-style response.
            return DeleteResult(result);
        }
    }
}
