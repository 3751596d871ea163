/*
 * Lists logon audit entries for signed-in callers. A plain GET on api/core/auditlogon binds the
 * list query from the query string, sends it through the mediator and lets GetResult form the
 * response.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.AuditLogon.Queries;

namespace Pelbefen.Web.API.Controllers.Core;
[Route("api/core/auditlogon")]
[ApiController]
[Authorize]
public class AuditLogonController : BaseController
{
    public AuditLogonController(DAOContext context, MediatR.IMediator mediator) : base(context, mediator)
    {
    }

    [HttpGet]
    public virtual async Task<IActionResult> GetAll([FromQuery] GetAuditLogonListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
}
