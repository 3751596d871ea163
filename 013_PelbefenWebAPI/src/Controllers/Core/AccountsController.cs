/*
 * Exposes account endpoints for registration, password reset and the registration form's
 * attributes. Each action forwards its bound body to the mediator and turns the handler's result
 * into an HTTP response through the base class's GetResult, so the behaviour lives in the handlers
 * for each command or query type.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.Account.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/Core/[controller]")]
[ApiController]
public class AccountsController : BaseController
{
    /// <summary>
    /// The mapper is accepted but not passed on, because BaseController is built from the context
    /// and mediator only.
    /// </summary>
    public AccountsController(DAOContext context, MediatR.IMediator mediator, AutoMapper.IMapper mapper) :
         base(context, mediator)
    {
    }
    [AllowAnonymous]
    [HttpPost("RegisterAccount")]
    public virtual async Task<IActionResult> RegisterAccount([FromBody] RegisterAccountCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// The reset flow spans this request, ConfirmResetPassword and SetPasswordByLoginExternalKey,
    /// each sent to its own handler. The reset request and its confirmation are open to anonymous
    /// callers, as registration is: the visitor who asks for them cannot sign in.
    /// </summary>
    [AllowAnonymous]
    [HttpPost("ResetPassword")]
    public virtual async Task<IActionResult> ResetPassword([FromBody] ResetPasswordCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// Unlike the reset request and its confirmation, this step has no AllowAnonymous attribute, so
    /// whether an unsigned caller reaches it depends on the application's authorization setup.
    /// </summary>
    [HttpPost("SetPasswordByLoginExternalKey")]
    public virtual async Task<IActionResult> SetPasswordByLoginExternalKey([FromBody] SetPasswordByLoginExternalKeyCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    [AllowAnonymous]
    [HttpPost("ConfirmResetPassword")]
    public virtual async Task<IActionResult> ConfirmResetPassword([FromBody] ConfirmResetPasswordCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    /// <summary>
    /// This is a read, but its query is bound from the body, so clients must POST it. Anonymous
    /// callers can fetch it before they have an account.
    /// </summary>
    [HttpPost("GetRegisterAccountFormAttributes")]
    [AllowAnonymous]
    public async Task<IActionResult> GetRegisterAccountFormAttributes([FromBody] GetRegisterAccountFormAttributeListQuery query)
    {
        var result = await _mediator.Send(query);
        return GetResult(result);
    }
}
