/*
 * Serves CI relations at api/cmdb/cirelations, building on NewCRUDController. It adds read views
 * for grids, diagrams, access-permission lists and id lookups, plus a disable action. Every added
 * action has the same shape: it binds the request from the query string or the body, sends it
 * through MediatR and wraps the response with a base-class result helper.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.CMDB {
[Route("api/cmdb/cirelations")]
[ApiController]
[Authorize]
public class CIRelationsController : NewCRUDController<GetCIRelationsListQuery, GetCIRelationQuery, CreateCIRelationCommand, UpdateCIRelationCommand, DeleteCIRelationCommand> {
    public CIRelationsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper) { }

    [HttpGet("GetAllForGrid")]
    public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetCIRelationGridInlineListQuery command) {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetAllForDiagram")]
    public virtual async Task<IActionResult> GetAllForDiagram([FromQuery] GetDiagramCIRelationListQuery q) {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// The three access-permission actions differ only in which query type they bind and send.
    /// </summary>
    [HttpGet("GetAccessPermissionProtocolList")]
    public virtual async Task<IActionResult> GetAccessPermissionProtocolList([FromQuery] GetAccessPermissionProtocolListQuery q) {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetAccessPermissionRelationsList")]
    public virtual async Task<IActionResult> GetAccessPermissionRelationsList([FromQuery] GetAccessPermissionRelationsListQuery q) {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetAccessPermissionRelationsWithAttributesList")]
    public virtual async Task<IActionResult> GetAccessPermissionRelationsWithAttributesList([FromQuery] GetAccessPermissionRelationsWithAttributesListQuery q) {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// This action has the same C# name as the grid action above. The two are told apart by
    /// parameter type and by their separate routes, so clients reach this one at GetAllByIds.
    /// </summary>
    [HttpGet("GetAllByIds")]
    public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetCIRelationsListByIdsQuery q) {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// Disabling is a POST that carries the command in the body, and its response is shaped by
    /// CreateResult rather than GetResult.
    /// </summary>
    [HttpPost("DisableCIRelation")]
    public virtual async Task<IActionResult> DisableCIRelation([FromBody] DisableCIRelationCommand command) {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

}
}
