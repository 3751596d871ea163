/*
 * Provides read-only endpoints for virtual data stores under api/Virtualization/VDataStores. The
 * inherited base takes the list and single-item query types, and one extra action adds lookup by
 * identification key.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.Web.API.Controllers.Virtualization;

[Route("api/Virtualization/VDataStores")]
[ApiController]
[Authorize]
public class VDataStoresController : NewReadController<GetVDataStoreListQuery, GetVDataStoreQuery>
{
    public VDataStoresController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// The query is bound from the query string and sent unchanged to its MediatR handler. The URL
    /// segment comes from this route attribute, not from the method name Get.
    /// </summary>
    [HttpGet("GetVDataStoreByIdentificationKey")]
    public virtual async Task<IActionResult> Get([FromQuery] GetVDataStoreByIdentificationKeyQuery q)
    {
        var result = await this._mediator.Send(q);
        return this.GetResult(result);
    }
}
