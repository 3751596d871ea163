/*
 * Creates security tokens at api/Core/SecurityTokens, the route token being filled from the class
 * name. It derives from BaseController rather than the CRUD base, so its only action is a POST
 * that sends the command through MediatR and returns CreateResult.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.SecurityToken.Commands;

namespace Pelbefen.Web.API.Controllers.Core;


[Route("api/Core/[controller]")]
[ApiController]
[Authorize]
public class SecurityTokensController : BaseController
{
	public SecurityTokensController(DAOContext context, IMediator mediator) : base(context, mediator)
	{
	}

	[HttpPost]
	public virtual async Task<IActionResult> Create([FromBody] CreateSecurityTokenCommand command)
	{
		var commandResult = (ICommandResult)await _mediator.Send(command);
		return this.CreateResult(commandResult);
	}

}
