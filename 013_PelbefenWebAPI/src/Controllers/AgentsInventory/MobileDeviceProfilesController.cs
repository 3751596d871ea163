/*
 * Serves mobile device profile records under api/AgentsInventory/MobileDeviceProfiles. The
 * standard list, get, create, update and delete endpoints are inherited from NewCRUDController
 * with the profile query and command types. Two extra actions attach a profile to an agent and
 * detach it again, each dispatching a command through the mediator and handing the result to a
 * base class response helper.
 */
using System;
using System.Threading.Tasks;

using MediatR;

using Microsoft.AspNetCore.Mvc;

using AutoMapper;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;
using Pelbefen.Web.API.Controllers.Common;
namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class MobileDeviceProfilesController : NewCRUDController<
        GetMobileDeviceProfileListQuery, GetMobileDeviceProfileQuery,
        CreateMobileDeviceProfileCommand, UpdateMobileDeviceProfileCommand, DeleteMobileDeviceProfileCommand>
    {
        public MobileDeviceProfilesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {

        }

        /// <summary>
        /// The body is bound straight into the assignment command and forwarded as is; the result
        /// is shaped by the inherited CreateResult.
        /// </summary>
        [HttpPost("AssignToAgent")]
        public virtual async Task<IActionResult> AssignToAgent([FromBody] AssignMobileDeviceProfileToAgentCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }


        /// <summary>
        /// The agent and profile Guids are taken from the route; non-Guid segments fail model
        /// binding and get a 400 from [ApiController].
        /// </summary>
        [HttpDelete("RemoveAgentAssignment/{agentId}/{profileId}")]
        public virtual async Task<IActionResult> RemoveAgentAssignment(Guid agentId, Guid profileId)
        {
            var command = new RemoveAssigmentProfileToAgentCommand{ AgentId=agentId, MobileDeviceProfileId=profileId};
            var result = await _mediator.Send(command);
            // Answered through DeleteResult, matching how the inherited delete endpoint reports
            // its outcome.
            return DeleteResult(result);
        }
    }
}
