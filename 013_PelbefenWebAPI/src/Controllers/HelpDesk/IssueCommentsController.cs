/*
 * Serves issue comments under api/HelpDesk/IssueComments on the generic CRUD base and adds reads
 * for widgets, protocols, counts and the latest comment, all bound from the query string and sent
 * through the inherited mediator. Two actions carry AllowAnonymous, which lifts the class-level
 * Authorize for them, so callers without a login reach the anonymous create and list handlers.
 * This class does not check the access key itself; it only passes it on.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

/// <summary>
/// Controller for managing <see cref="HelpDesk.IssueComment"/> items.
/// </summary>
[Authorize]
[ApiController]
[Route("api/HelpDesk/IssueComments")]
public class IssueCommentsController : NewCRUDController<GetIssueCommentListQuery, GetIssueCommentQuery, CreateIssueCommentCommand, UpdateIssueCommentCommand, RemoveIssueCommentCommand>
{
    public IssueCommentsController(DAOContext context, IMediator mediator, AutoMapper.IMapper mapper)
        : base(context, mediator, mapper)
    {
    }

    #region Overrides

    #region GET

    [HttpPost("CreateAnonymous")]
    [AllowAnonymous]
    public virtual async Task<IActionResult> Create(string accessKey, [FromBody] CreateAnonymousIssueCommentCommand command)
    {
        // accessKey has no binding attribute and no route placeholder, so it is read from the
        // query string. Assigning it here replaces any AccessKey sent in the body, so the query
        // value always wins.
        command.AccessKey = accessKey;
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpGet("GetAllAnonymous")]
    [AllowAnonymous]
    public async Task<IActionResult> GetAllAnonymous([FromQuery] GetIssueCommentAnonymousQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// Gets all <see cref="GetIssueCommentWidgetDataListQuery"/> items.
    /// </summary>
    [HttpGet("GetIssueCommentWidgetDataList")]
    public virtual async Task<IActionResult> GetIssueCommentWidgetDataList([FromQuery] GetIssueCommentWidgetDataListQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetCommentProtocolList")]
    public virtual async Task<IActionResult> GetCommentProtocolList([FromQuery] GetIssueCommentProtocolListQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetIssueCommentsCount")]
    public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetIssueCommentsCountQuery q)
    {
        // Despite the method name GetAllForGrid, the route is GetIssueCommentsCount and the
        // message sent is the count query.
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetIssueLatestComment")]
    public virtual async Task<IActionResult> GetIssueLatestComment([FromQuery] GetIssueLatestCommentQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
    #endregion

    #endregion

}
