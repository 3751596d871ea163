/*
 * Serves role endpoints under api/core/roles. The generic base class is given the CMDB role query
 * and command types for list, get, create, update and delete. Each of the three extra actions
 * sends its bound request object through MediatR, casts the reply to ICommandResult and turns it
 * into an HTTP response with a base class helper: CreateResult for assigning permissions,
 * GetResult for the two id lookups.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Role.Commands;
using Pelbefen.Web.DTO.CMDB.Role.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Role.Commands;
using Pelbefen.Web.DTO.Core.Role.Queries;

namespace Pelbefen.Web.API.Controllers.Core;


[Route("api/core/roles")]
[ApiController]
[Authorize]
public class RolesController : 
	NewCRUDController<
		Pelbefen.Web.DTO.CMDB.Role.Queries.GetRolesListQuery, 
		Pelbefen.Web.DTO.CMDB.Role.Queries.GetRoleQuery,
		Pelbefen.Web.DTO.CMDB.Role.Commands.CreateRoleCommand, 
		Pelbefen.Web.DTO.CMDB.Role.Commands.UpdateRoleCommand, 
		Pelbefen.Web.DTO.CMDB.Role.Commands.DeleteRoleCommand
	>
{

	public RolesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
	{
	}

	[HttpPost("AssignPermissions")]
	public virtual async Task<IActionResult> Create([FromBody] AssignPermissionsToRoleCommand command)
	{
		// The explicit cast throws InvalidCastException if the handler's reply does not implement
		// ICommandResult.
		var commandResult = (ICommandResult)await _mediator.Send(command);
		return (this.CreateResult(commandResult));
	}


	/// <summary>
	/// Both lookups bind their query from the query string and answer through GetResult rather than
	/// CreateResult.
	/// </summary>
	[HttpGet("GetRoleIdByName")]
	public virtual async Task<IActionResult> GetRoleIdByName([FromQuery] GetRoleIdByNameQuery q)
	{
		var commandResult = (ICommandResult)await _mediator.Send(q);
		return this.GetResult(commandResult);
	}

	[HttpGet("GetRoleIdBySystemCode")]
	public virtual async Task<IActionResult> GetRoleIdBySystemCode([FromQuery] GetRoleIdBySystemCodeQuery q)
	{
		var commandResult = (ICommandResult)await _mediator.Send(q);
		return this.GetResult(commandResult);
	}
}
