/*
 * Provides read-only inventory endpoints under api/warehouses/inventories. The list and item
 * queries go to the inherited base, and one extra lookup is routed through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.API.Controllers.Warehouse;

[Route("api/warehouses/inventories")]
[ApiController]
[Authorize]
public class WarehouseInventoriesController : NewReadController<GetWarehouseInventoryListQuery, GetWarehouseInventoryQuery>
{
    public WarehouseInventoriesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Clients call the route GetWarehouseInventoryProductId; the method name
    /// GetConfigurationItemId plays no part in routing.
    /// </summary>
    [HttpGet("GetWarehouseInventoryProductId")]
    public async Task<IActionResult> GetConfigurationItemId([FromQuery] GetWarehouseInventoryProductIdQuery q)
    {
        var result = await this._mediator.Send(q);
        return this.GetResult(result);
    }
}
