/*
 * Exposes user identity records over HTTP. The standard list, get, create, update and delete
 * actions come from the generic base controller, typed with the five identity query and command
 * types. One extra action forwards a role assignment command to the mediator and returns the
 * handler's boolean result.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.UserIdentity.Commands;
using Pelbefen.Web.DTO.Core.UserIdentity.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
	[Route("api/core/users/identities")]
	[ApiController]
	[Authorize]
	public class IdentitiesController : NewCRUDController
		<GetUserIdentityListQuery, GetUserIdentityQuery, CreateUserIdentityCommand, UpdateUserIdentityCommand, DeleteUserIdentityCommand>
	{
		public IdentitiesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
		{
		}

		[HttpPost("AssignRoles")]
		public virtual async Task<bool> AssignRoles([FromBody] AssignRolesToUserIdentityCommand command)
		{
			var res = await _mediator.Send(command);
			return res;
		}
	}
}
