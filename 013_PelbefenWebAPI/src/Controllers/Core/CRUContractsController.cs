/*
 * Manages CRU contracts over api/core/CRUContracts. The inherited CRUD actions handle single
 * records, and the added endpoints cover grid and history listings, party lookup, and the publish,
 * withdraw and status-change steps. Every action only binds a message, sends it through the
 * mediator and passes the outcome to GetResult, so no check on which transitions are allowed is
 * made here.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/[controller]")]
[ApiController]
[Authorize]
public class CRUContractsController
    : NewCRUDController<GetCRUContractListQuery, GetCRUContractQuery, CreateCRUContractCommand, UpdateCRUContractCommand, DeleteCRUContractCommand>
{
    public CRUContractsController(DAOContext context, MediatR.IMediator mediator, AutoMapper.IMapper mapper) :
        base(context, mediator, mapper)
    {
    }

    [HttpGet("GetAllForGrid")]
    public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetCRUContractInlineListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    /// <summary>
    /// Reads the contract history in the same inline shape as the grid listing.
    /// </summary>
    [HttpGet("GetAllHistory")]
    public virtual async Task<IActionResult> GetAllHistory([FromQuery] GetCRUContractHistoryInlineListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    /// <summary>
    /// Builds the same PublishCRUContractCommand that the Publish action binds from the query
    /// string, filling only Id from the route, so both paths reach one handler. The method shares
    /// its name with the grid listing, but the route, verb and parameter type keep the two apart.
    /// </summary>
    [HttpPost("Publish/{id}")]
    public virtual async Task<IActionResult> GetAllForGrid([FromRoute] Guid id)
    {
        var c=new PublishCRUContractCommand();
        c.Id = id;
        var result = await _mediator.Send(c);
        return GetResult(result);
    }

    [HttpGet("GetPartyInformation")]
    public virtual async Task<IActionResult> GetPartyInformation([FromQuery] GetPartyInformationQuery query)
    {
        var result = await _mediator.Send(query);
        return GetResult(result);
    }

    [HttpPost("Publish")]
    public virtual async Task<IActionResult> Publish([FromQuery] PublishCRUContractCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    [HttpPost("Withdraw")]
    public virtual async Task<IActionResult> Withdraw([FromQuery] WithdrawCRUContractCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    /// <summary>
    /// Uses PATCH, not POST, and binds the status command from the query string.
    /// </summary>
    [HttpPatch("ChangeStatus")]
    public virtual async Task<IActionResult> ChangeStatus([FromQuery] EditCRUContractOxStatusCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    /// <summary>
    /// Among the publish, withdraw and status actions, this is the only one that reads its command
    /// from the body rather than the route or query string.
    /// </summary>
    [HttpPost("ForcePublish")]
    public virtual async Task<IActionResult> ForcePublish([FromBody] ForcePublishCRUContractCommand command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
}
