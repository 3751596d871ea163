/*
 * Serves user login records under an authenticated route, inheriting the generic CRUD actions and
 * adding session, password, two-factor and list endpoints. Each added action passes a request
 * object through the mediator and turns the result into an HTTP response, except the session
 * check, which reads the repository on the injected context directly.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;
using Pelbefen.Web.DTO.Core.UserLogin.Queries;
using Pelbefen.Utilities;

namespace Pelbefen.Web.API.Controllers.Core
{
	[Route("api/core/users/logins")]
	[ApiController]
	[Authorize]
	public class LoginsController : NewCRUDController
		<GetUserLoginListQuery, GetUserLoginQuery, CreateUserLoginCommand, UpdateUserLoginCommand, DeleteUserLoginCommand>
	{
		public LoginsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
		{
		}

        [HttpGet("current-session-active")]
        public async Task<IActionResult> CurrentSessionActive()
        {
			// A missing claim gives a null value, which fails to parse, so a caller without a
			// valid login id claim gets 401 instead of an exception.
			if (!Guid.TryParse(User.FindFirst("LoginId")?.Value, out var loginId))
				return Unauthorized();

			var response = await _context.UserLoginRepository.GetAsync(loginId);
            var userLogin = (response.Data).FirstOrDefault();
            // Responds 200 with false both when no login matches the id and when the matching
            // login is disabled, and with true only for an existing, enabled login.
            return Ok(userLogin != null && !userLogin.Disabled);
        }

        [HttpPut("{id}/change-password")]
		public virtual async Task<IActionResult> ChangePassword(Guid id, [FromBody] ChangeUserLoginPasswordCommand command)
		{
			// The id from the route replaces any id sent in the body, so the URL decides which
			// login's password changes.
			command.Id = id;
            var response = await _mediator.Send(command);
			var commandResult = PrepareResult(response);

            if (response.CommandStatus == ResultStatus.OK)
                return NoContent();

            // The status enum's numeric value becomes the HTTP code, so a result status whose
            // value is 404 returns a 404 response with the prepared result as its body.
            return StatusCode((int)response.CommandStatus, commandResult);
        }

        [HttpPut("change-password-first-time")]
		[AllowAnonymous]
        public virtual async Task<IActionResult> ChangePasswordFirstTime([FromBody] ChangeUserLoginPasswordFirstTimeCommand command)
        {
            var response = await _mediator.Send(command);
			var commandResult = PrepareResult(response);

            if (response.CommandStatus == ResultStatus.OK)
				return NoContent();

			return StatusCode((int)response.CommandStatus, commandResult);
        }

        [HttpPut("{id}/change-settings2fa")]
        public virtual async Task<IActionResult> ChangeSettings2FA(Guid id, [FromBody] ChangeSettings2FACommand command)
        {
            command.Id = id;
            var response = await _mediator.Send(command);
            var commandResult = PrepareResult(response);

            if (response.CommandStatus == ResultStatus.OK)
                return NoContent();

            return StatusCode((int)response.CommandStatus, commandResult);
        }

        [HttpGet("GetAllForGrid")]
		public virtual async Task<IActionResult> GetAllForGrid([FromQuery]GetUserLoginGridInlineListQuery q)
		{
			var model = await _mediator.Send(q);
			return GetResult(model);
		}
		[HttpGet("GetAllForList")]
		public virtual async Task<IActionResult> GetAllForList([FromQuery] GetUserLoginListInlineListQuery q)
		{
			var model = await _mediator.Send(q);
			return GetResult(model);
		}
		[HttpPost("CheckIsValidPassword")]
		public virtual async Task<IActionResult> CheckIsValidPassword([FromBody] CheckIsValidPasswordCommand command)
		{
			var model = await _mediator.Send(command);
			return UpdateResult(model);
		}
    }
}
