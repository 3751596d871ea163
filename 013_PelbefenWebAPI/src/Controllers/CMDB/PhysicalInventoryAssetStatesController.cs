/*
 * Serves physical-inventory asset states under api/cmdb/PhysicalInventoryAssetStates purely
 * through NewCRUDController's inherited actions, typed by five request classes. Its read queries
 * come from the PhysicalInventory query namespace, the same types PhysicalInventoriesController
 * uses for its GetAssetStateList and GetAssetState routes. Its commands come from the asset-state
 * namespace.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands;

namespace Pelbefen.Web.API.Controllers.CMDB
{
    [Authorize]
    [ApiController]
    [Route("api/cmdb/PhysicalInventoryAssetStates")]
    public class PhysicalInventoryAssetStatesController : NewCRUDController<GetPhysicalInventoryAssetStateListQuery, GetPhysicalInventoryAssetStateQuery, CreatePhysicalInventoryAssetStateCommand, UpdatePhysicalInventoryAssetStateCommand, RemovePhysicalInventoryAssetStateCommand>
    {
        public PhysicalInventoryAssetStatesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
