/*
 * Exposes announcement endpoints under api/HelpDesk/Announcements on top of the generic CRUD base,
 * which receives the list, single, create, update and remove message types. Each action added here
 * binds its request into a MediatR message, sends it through the mediator held by the base, and
 * passes the outcome to the base's GetResult helper, so the handler alone decides the data. The
 * class-level Authorize attribute covers these added actions, and none of them opts out.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

/// <summary>
/// Controller for managing <see cref="HelpDesk.Announcement"/> items.
/// </summary>
[Authorize]
[ApiController]
[Route("api/HelpDesk/Announcements")]
public class AnnouncementsController : NewCRUDController<GetAnnouncementListQuery, GetAnnouncementQuery, CreateAnnouncementCommand, UpdateAnnouncementCommand, RemoveAnnouncementCommand>
{
    /// <summary>
    /// The dependencies are only forwarded; the base keeps them, and the actions below reach the
    /// mediator through its _mediator field.
    /// </summary>
    public AnnouncementsController(DAOContext context, IMediator mediator, AutoMapper.IMapper mapper)
        : base(context, mediator, mapper)
    {
    }

    [HttpGet("GetListForWidget")]
    public virtual async Task<IActionResult> GetListForWidget([FromQuery] GetAnnouncementListForWidgetQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetAnnouncementRequiringConfirmationForUser")]
    public virtual async Task<IActionResult> GetAnnouncementRequiringConfirmationForUser(
        [FromQuery] GetAnnouncementRequiringConfirmationForUserQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("HasPendingConfirmation")]
    public virtual async Task<IActionResult> HasPendingConfirmation(
        [FromQuery] GetHasPendingConfirmationQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// Confirms an announcement for the currently logged in user.
    /// </summary>
    [HttpPost("ConfirmAnnouncement")]
    public virtual async Task<IActionResult> ConfirmAnnouncement(
        ConfirmAnnouncementCommand command)
    {
        // No binding attribute is given, so with ApiController the complex command is read from
        // the JSON body, unlike the query-string GET actions above.
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
}
