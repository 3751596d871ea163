/*
 * Serves warehouse endpoints under api/warehouses for authenticated callers. Create, read, update
 * and delete request types go to the inherited base, and one extra GET action returns the default
 * warehouse id through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.API.Controllers.Warehouse;

[Route("api/warehouses")]
[ApiController]
[Authorize]
public class WarehousesController : NewCRUDController<
    GetWarehouseListQuery,
    GetWarehouseQuery,
    CreateWarehouseCommand,
    UpdateWarehouseCommand,
    DeleteWarehouseCommand
>
{
    public WarehousesController(DAOContext context, IMediator mediator, IMapper mapper)
        : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// The URL segment GetDefaultWarehouseId comes from this attribute; the method name
    /// GetObserverIds plays no part in routing.
    /// </summary>
    [HttpGet("GetDefaultWarehouseId")]
    public async Task<IActionResult> GetObserverIds([FromQuery] GetDefaultWarehouseIdQuery query)
    {
        var result = await _mediator.Send(query);
        return this.GetResult(result);
    }
}
