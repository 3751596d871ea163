/*
 * Exposes configuration-item type records under api/cmdb/assetcitypes to authorized callers. The
 * inherited base receives the list, single-item, create, update and delete request types, and two
 * extra GET routes pass their query objects to MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.API.Controllers;

[Route("api/cmdb/assetcitypes")]
[ApiController]
[Authorize]
public class AssetCITypesController : NewCRUDController<GetAssetCITypesListQuery, GetAssetCITypeQuery, CreateAssetCITypeCommand, UpdateAssetCITypeCommand, DeleteAssetCITypeCommand>
{
    public AssetCITypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Both extra actions bind each query property from the query string and send the object
    /// through the mediator. The inherited GetResult then turns the handler's result into the HTTP
    /// response.
    /// </summary>
    [HttpGet("fullhierarchy")]
    public virtual async Task<IActionResult> GetFullHierarchy([FromQuery] GetAssetCITypeFullHierarchyQuery query)
    {
        var result = await _mediator.Send(query);
        return this.GetResult(result);
    }

    [HttpGet("fullpathname")]
    public virtual async Task<IActionResult> GetFullPathName([FromQuery] GetAssetCITypeFullPathNameQuery query)
    {
        var result = await _mediator.Send(query);
        return this.GetResult(result);
    }
}
