/*
 * Serves communication channel endpoints under api/HelpDesk/CommunicationChannels, adding two
 * lookups to the generic CRUD base. Both bind query-string values into a MediatR query, send it
 * through the inherited mediator and return the handler's value through GetResult, and both
 * require an authenticated caller.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

/// <summary>
/// Controller for managing <see cref="HelpDesk.CommunicationChannel"/> items.
/// </summary>
[Authorize]
[ApiController]
[Route("api/HelpDesk/CommunicationChannels")]
public class CommunicationChannelsController : NewCRUDController<GetCommunicationChannelListQuery, GetCommunicationChannelQuery, CreateCommunicationChannelCommand
    , UpdateCommunicationChannelCommand, RemoveCommunicationChannelCommand>
{
    public CommunicationChannelsController(DAOContext context, IMediator mediator, AutoMapper.IMapper mapper)
        : base(context, mediator, mapper)
    {
    }

    #region Overrides

    /// <summary>
    /// Gets all entities.
    /// </summary>
    [HttpGet("GetAllForList")]
    public async Task<IActionResult> GetAllForList([FromQuery] GetCommunicationChanneListInlineListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetCommunicationChannelIdBySystemCode")]
    public virtual async Task<IActionResult> GetCommunicationChannelIdBySystemCode([FromQuery] GetCommunicationChannelIdBySystemCodeQuery q)
    {
        // The query object q is filled from the query string by matching property names, so
        // callers pass its fields there rather than in the path.
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
    #endregion
}
