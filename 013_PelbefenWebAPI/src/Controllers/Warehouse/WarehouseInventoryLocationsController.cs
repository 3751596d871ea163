/*
 * Serves inventory location endpoints under api/warehouses/inventory-locations for authenticated
 * callers. The class adds no actions, so list, item, create, update and delete handling all come
 * from the inherited base through the generic request types, and the constructor only passes its
 * dependencies on.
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

[Route("api/warehouses/inventory-locations")]
[ApiController]
[Authorize]
public class WarehouseInventoryLocationsController : NewCRUDController<
    GetWarehouseInventoryLocationListQuery,
    GetWarehouseInventoryLocationQuery,
    CreateWarehouseInventoryLocationCommand,
    UpdateWarehouseInventoryLocationCommand,
    DeleteWarehouseInventoryLocationCommand
>
{
    public WarehouseInventoryLocationsController(DAOContext context, IMediator mediator, IMapper mapper)
        : base(context, mediator, mapper)
    {
    }
}
