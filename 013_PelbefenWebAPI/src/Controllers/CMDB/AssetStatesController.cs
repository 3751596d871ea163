/*
 * Exposes asset states to authenticated callers under api/cmdb/AssetStates and declares no actions
 * of its own. Everything it serves comes from NewCRUDController, which is configured by the list,
 * single, create, update and remove request types.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.AssetState.Commands;
using Pelbefen.Web.DTO.CMDB.AssetState.Queries;

namespace Pelbefen.Web.API.Controllers.CMDB {
[Authorize]
[ApiController]
[Route("api/cmdb/AssetStates")]
public class AssetStatesController : NewCRUDController<GetAssetStateListQuery, GetAssetStateQuery, CreateAssetStateCommand,
    UpdateAssetStateCommand, RemoveAssetStateCommand> {

    /// <summary>
    /// Hands its dependencies to the base class unchanged.
    /// </summary>
    public AssetStatesController(DAOContext context,
                                 IMediator mediator,
                                 IMapper mapper) : base(context, mediator, mapper) { }

}
}
