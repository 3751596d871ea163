/*
 * Defines the shared GET list and GET by id actions. Each action sends its query object through
 * MediatR, and GetResult shapes the response.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.API.Controllers.Common;

[ApiController]
[Authorize]
public abstract class NewReadController<TGetListQuery, TGetQuery> : BaseController
    where TGetListQuery : BaseListQuery
    where TGetQuery : BaseQuery
{
    public NewReadController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator)
    {
    }

    [HttpGet]
    public virtual async Task<IActionResult> GetAll([FromQuery] TGetListQuery command) => GetResult(await _mediator.Send(command));

    [HttpGet("{id}")]
    public virtual async Task<IActionResult> Get(Guid id, [FromQuery] TGetQuery command)
    {
        // Written after query binding, so the route id replaces any Id passed in the query string.
        command.Id = id;
        return GetResult(await _mediator.Send(command));
    }
}
