/*
 * Exposes authorized HTTP endpoints that create a contact for a person, assign a contact to a
 * person, and delete a person-contact link. Each action sends its command through the mediator and
 * turns the returned command result into an HTTP response. CreateResult and DeleteResult share one
 * rule: only a command status equal to 200 counts as success, and any other status is returned
 * unchanged with the prepared result as body.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.PersonContact.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/personcontacts")]
[ApiController]
[Authorize]
public class PersonContactsController : BaseController
{
    public PersonContactsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator)
    {
    }

    [HttpPost]
    public virtual async Task<Microsoft.AspNetCore.Mvc.IActionResult> Create([FromBody] CreatePersonContactCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPost("assign")]
    public virtual async Task<Microsoft.AspNetCore.Mvc.IActionResult> Create([FromBody] AssignContactToPersonCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpDelete("{personId}/{contactId}")]
    public virtual async Task<Microsoft.AspNetCore.Mvc.IActionResult> Delete(Guid personId, Guid contactId)
    {
        // The delete endpoint has no body, so both route ids are copied into the command here.
        DeletePersonContactCommand command = new DeletePersonContactCommand()
        {
            PersonId = personId,
            ContactId = contactId
        };
        ICommandResult result = await _mediator.Send(command);
        return DeleteResult(result);
    }

    private Microsoft.AspNetCore.Mvc.IActionResult CreateResult(ICommandResult result)
    {
        var data = PrepareResult(result);
        if ((int)result.CommandStatus == Microsoft.AspNetCore.Http.StatusCodes.Status200OK)
        {
            // A 200 from the handler becomes 201 Created, with a Location pointing at the Get
            // action of the Contacts controller for result.Id.
            return CreatedAtAction("Get", "Contacts", new { id = result.Id }, data);
        }
        // The status is passed through as a number, so a command status of 400 gives a 400
        // response that carries the prepared data.
        return StatusCode((int)result.CommandStatus, data);
    }

    private Microsoft.AspNetCore.Mvc.IActionResult DeleteResult(ICommandResult result)
    {
        var data = PrepareResult(result);
        if ((int)result.CommandStatus == Microsoft.AspNetCore.Http.StatusCodes.Status200OK)
        {
            // On success the prepared data is dropped and the response is 204 No Content.
            return NoContent();
        }
        return StatusCode((int)result.CommandStatus, data);
    }
}
