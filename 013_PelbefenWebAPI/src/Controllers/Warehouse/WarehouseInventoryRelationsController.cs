/*
 * Provides read-only endpoints for inventory relations under api/warehouses/inventories/relations.
 * The inherited base takes the list and item query types, and one extra action resolves a product
 * id through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.API.Controllers.Warehouse;

[Route("api/warehouses/inventories/relations")]
[ApiController]
[Authorize]
public class WarehouseInventoryRelationsController : NewReadController<GetWarehouseInventoryRelationListQuery, GetWarehouseInventoryRelationQuery>
{
    public WarehouseInventoryRelationsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Reached by the route GetWarehouseInventoryRelationProductId; the query is bound from the
    /// query string and passed unchanged to its handler.
    /// </summary>
    [HttpGet("GetWarehouseInventoryRelationProductId")]
    public async Task<IActionResult> GetConfigurationItemId([FromQuery] GetWarehouseInventoryRelationProductIdQuery q)
    {
        var result = await this._mediator.Send(q);
        return this.GetResult(result);
    }
}
