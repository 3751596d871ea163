/*
 * Provides read endpoints under api/Virtualization/VInfrastructureElement. The inherited base is
 * typed with the custom-attribute list and item queries. Two overloaded Get actions, told apart by
 * their route templates, send element-details and tag-category queries to MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.Web.API.Controllers.Virtualization;

[Route("api/Virtualization/VInfrastructureElement")]
[ApiController]
[Authorize]
public class VInfrastructureElementController : NewReadController<GetVCustomAttributeListQuery, GetVCustomAttributeQuery>
{
    public VInfrastructureElementController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    [HttpGet("GetVInfrastructureElementDetailsData/{id}")]
    public virtual async Task<IActionResult> Get(Guid id, [FromQuery] GetVInfrastructureElementDetailsDataQuery q)
    {
        // The route id overwrites any Id bound from the query string, so the path always decides
        // which element is loaded.
        q.Id = id;
        var result = await this._mediator.Send(q);
        return this.GetResult(result);
    }

    [HttpGet("GetVInfrastructureTagCategory")]
    public virtual async Task<IActionResult> Get([FromQuery] GetVTagCategoryListQuery q)
    {
        var result = await this._mediator.Send(q);
        return this.GetResult(result);
    }
}
