/*
 * Serves user groups under an authenticated route, with the generic CRUD actions from the base
 * controller and extra actions for group membership and lookup lists. Each action sends its
 * request object to the mediator and shapes the reply, mostly through base-class helpers. The
 * member-id query returns the handler's list as is, and the distinct-groups query unwraps a
 * command result itself.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    [Route("api/core/UserGroups")]
    [ApiController]
    [Authorize]
    public class UserGroupsController : NewCRUDController
        <GetUserGroupListQuery, GetUserGroupQuery, CreateUserGroupCommand, UpdateUserGroupCommand, DeleteUserGroupCommand>
    {
        public UserGroupsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpPost("AssignMembers")]
        public virtual async Task<IActionResult> Create([FromBody] AssignMemeberToUserGroupCommand command)
        {
            var res = await _mediator.Send(command);
            return CreateResult(res);
        }

        [HttpGet("GetUserGroupMemberIds")]
        public async Task<ActionResult<List<Guid>>> GetUserGroupMemberIds([FromQuery]GetUserGroupMemberIdsQuery query)
        {
            var members = await _mediator.Send(query);
            return members;
        }

        [HttpDelete("RemoveMember/{personId}/{userGroupId}")]
        public virtual async Task<IActionResult> RemoveMember(Guid personId, Guid userGroupId)
        {
            // The two route segments fill the removal command, person id first and group id
            // second, so callers must send them in that order.
            var command = new RemoveUserGroupMemberCommand() { PersonId =  personId, UserGroupId = userGroupId};
            var res = await _mediator.Send(command);
            return DeleteResult(res);
        }

        [HttpGet("GetDistinctUserGroups")]
        public virtual async Task<IActionResult> GetDistinctUserGroups([FromQuery] GetDistinctUserGroupsListQuery query)
        {
            var model = await _mediator.Send(query);
            // The response is accepted only when it is a CommandResult from the business-logic
            // layer, whose Data is written as JSON. Any other type, including null, yields 400.
            if (model is Pelbefen.BusinessLogic.Common.Commands.CommandResult command)
            {
                return Json(command.Data);
            }
            return BadRequest("Unexpected response format");
        }

        [HttpGet("AllForList")]
        public virtual async Task<IActionResult> AllForList([FromQuery] GetUserGroupForListDataQuery q)
        {
            var model = await _mediator.Send(q);
            return GetResult(model);
        }
    }
}
