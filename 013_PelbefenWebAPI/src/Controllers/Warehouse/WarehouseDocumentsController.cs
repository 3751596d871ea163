/*
 * Serves warehouse documents under api/warehouses/documents. The inherited base receives the
 * standard list, item, create, update and delete request types. Four extra actions fetch the
 * protocol and the document type and post confirm and cancel commands, each passing its bound
 * request to MediatR and returning the inherited GetResult output.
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

[Route("api/warehouses/documents")]
[ApiController]
[Authorize]
public class WarehouseDocumentsController : NewCRUDController<
    GetWarehouseDocumentListQuery,
    GetWarehouseDocumentQuery,
    CreateWarehouseDocumentCommand,
    UpdateWarehouseDocumentCommand,
    DeleteWarehouseDocumentCommand
>
{
    public WarehouseDocumentsController(DAOContext context, IMediator mediator, IMapper mapper)
        : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Clients reach this action through GetWarehouseDocumentProtocol; the method name
    /// GetAllForDiagram is not part of the URL.
    /// </summary>
    [HttpGet("GetWarehouseDocumentProtocol")]
    public virtual async Task<IActionResult> GetAllForDiagram([FromQuery] GetWarehouseDocumentProtocolQuery q)
    {
        var result = await this._mediator.Send(q);
        return this.GetResult(result);
    }

    [HttpGet("GetDocumentType")]
    public async Task<IActionResult> GetDocumentType([FromQuery] GetWarehouseDocumentTypeQuery q)
    {
        var result = await this._mediator.Send(q);
        return this.GetResult(result);
    }

    /// <summary>
    /// Confirm and cancel read their command from the JSON body rather than the query string, and
    /// any state change they cause happens in their handlers.
    /// </summary>
    [HttpPost("ConfirmDocument")]
    public virtual async Task<IActionResult> ConfirmDocument([FromBody] ConfirmDocumentCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpPost("CancelDocument")]
    public virtual async Task<IActionResult> CancelDocument([FromBody] CancelDocumentCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
}
