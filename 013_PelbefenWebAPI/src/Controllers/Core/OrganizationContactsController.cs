/*
 * Links contacts to organizations. Two POST routes either create a contact or assign an existing
 * one, and a DELETE route removes a link identified by an organization id and a contact id. Each
 * action sends one MediatR command and passes the ICommandResult to a private helper that picks
 * the HTTP response from CommandStatus.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContact.Commands;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/organizationcontacts")]
[ApiController]
[Authorize]
public class OrganizationContactsController(DAOContext context, IMediator mediator, IMapper mapper) : BaseController(context, mediator)
{
    [HttpPost]
    public virtual async Task<IActionResult> Create([FromBody] CreateOrganizationContactCommand command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return CreateResult(result);
    }

    /// <summary>
    /// Both actions are named Create and differ only by route, so any further POST overload needs
    /// its own route template.
    /// </summary>
    [HttpPost("assign")]
    public virtual async Task<IActionResult> Create([FromBody] AssignContactToOrganizationCommand command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return CreateResult(result);
    }

    [HttpDelete("{organizationId}/{contactId}")]
    public virtual async Task<IActionResult> Delete(Guid organizationId, Guid contactId)
    {
        // Both route segments are bound as Guids, and the command carries the pair rather than the
        // contact id alone.
        var command = new DeleteOrganizationContactCommand { OrganizationId = organizationId, ContactId = contactId };
        var result = await _mediator.Send<ICommandResult>(command);
        return DeleteResult(result);
    }

    private IActionResult CreateResult(ICommandResult result)
    {
        var preparedResult = PrepareResult(result);
        // On OK the 201 response's Location header points at the Get action of ContactsController
        // with result.Id as its id. Any other status casts the ResultStatus value directly to an
        // HTTP code, so the enum's numbers must be valid status codes.
        return result.CommandStatus == Pelbefen.Utilities.ResultStatus.OK
            ? CreatedAtAction("Get", "Contacts", new { id = result.Id }, preparedResult)
            : StatusCode((int)result.CommandStatus, preparedResult);
    }

    private IActionResult DeleteResult(ICommandResult result)
    {
        var preparedResult = PrepareResult(result);
        // Success returns 204 with no body, so the prepared result is only sent when the command
        // fails.
        return result.CommandStatus == Pelbefen.Utilities.ResultStatus.OK
            ? NoContent()
            : StatusCode((int)result.CommandStatus, preparedResult);
    }
}
