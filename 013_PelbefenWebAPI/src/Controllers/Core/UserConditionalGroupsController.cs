using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands;
using AutoMapper;
using MediatR;
using System;
using Pelbefen.Web.DTO.Common.Queries;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.Web.API.Controllers.Core
{
    /// <summary>
    /// New CRUD controller for UserConditionalGroupsController
    /// </summary>
    [Route("api/core/UserConditionalGroups")]
    [ApiController]
    [Authorize]
    public class UserConditionalGroupsController : NewCRUDController<GetUserConditionalGroupListQuery, GetUserConditionalGroupQuery, CreateUserConditionalGroupCommand, UpdateUserConditionalGroupCommand, DeleteUserConditionalGroupCommand>
    {
        /// <summary>
        /// Besides the inherited CRUD actions, this controller adds two read-only lookups that go
        /// straight to the mediator.
        /// </summary>
        public UserConditionalGroupsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Checks if a user has access to a specific business object by ID.
        /// Example: /UserHasAccessToBusinessObject?BusinessObjectNameID=asd32g32gqegqe&UserID=asd23v3252&BeingAFreelancer=false
        /// </summary>
        [HttpGet("UserHasAccessToBusinessObject")]
        public virtual async Task<IActionResult> GetUserHasAccessToBusinessObjec([FromQuery] GetUserHasAccessToBusinessObjectQuery command)
        {
            // The query is bound from the query string, so the user ID, business object ID and
            // freelancer flag arrive as URL parameters.
            ICommandResult result = await _mediator.Send(command);
            // GetResult from the base decides the status code and body, so this action adds no
            // handling of its own.
            return GetResult(result);
        }

        /// <summary>
        /// Gets distinct UserConditionalGroups based on the specified query
        /// Example: /GetDistinctUserConditionalGroups?distinctPropertyName=runtimeType&filter=bafad12a/123532211; Human
        /// with the former being the BusinessObjectNameID/NodeID filter and the latter being the accessLevel
        /// </summary>
        [HttpGet("GetDistinctUserConditionalGroups")]
        public virtual async Task<IActionResult> GetDistinctUserConditionalGroups([FromQuery] GetDistinctUserConditionalGroupsListQuery query)
        {
            // Unlike the access check, this action does not go through GetResult and unwraps the
            // result itself.
            ICommandResult commandResult = await _mediator.Send(query);
            // Only a CommandResult carries Data; its payload is serialized as JSON as-is, with no
            // mapping.
            if (commandResult is CommandResult cr)
            {
                // Return the result data as JSON
                return Json(cr.Data);
            }
            // Any other ICommandResult type, including a null result, ends here as a 400 with a
            // fixed message.
            return BadRequest("Unexpected response format");
        }
    }
}
