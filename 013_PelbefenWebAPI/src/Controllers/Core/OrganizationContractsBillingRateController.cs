/*
 * Manages contract billing rates for organizations. On top of the inherited CRUD routes, it adds
 * grid and lookup GETs and POST actions that assign, create, update or detach a rate. Each action
 * forwards its bound request to MediatR. Reads shape the ICommandResult with the base controller's
 * GetResult, and writes shape it with CreateResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries;
using Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/organizationContractsBillingRate")]
[ApiController]
[Authorize]
public class OrganizationContractsBillingRateController(DAOContext context, IMediator mediator, IMapper mapper) : NewCRUDController<GetOrganizationContractBillingRateListQuery, GetOrganizationContractBillingRateQuery, CreateOrganizationContractBillingRateCommand, UpdateOrganizationContractBillingRateCommand, DeleteOrganizationContractBillingRateCommand>(context, mediator, mapper)
{
    [HttpGet("GetAllForGrid")]
    public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetOrganizationContractBillingRateGridInlineListQuery q)
    {
        var result = await _mediator.Send<ICommandResult>(q);
        return GetResult(result);
    }

    /// <summary>
    /// This binds the same query type as the inherited list route, so MediatR sends it to the same
    /// handler and only the URL differs.
    /// </summary>
    [HttpGet("GetAllContractsBillingRateAvailableToOrganizations")]
    public virtual async Task<IActionResult> GetAllContractsBillingRateAvailableToOrganizations([FromQuery] GetOrganizationContractBillingRateListQuery q)
    {
        var result = await _mediator.Send<ICommandResult>(q);
        return GetResult(result);
    }
    
    [HttpPost("AssignContractBillingRate")]
    public virtual async Task<IActionResult> AssignContractBillingRate([FromBody] AssignContractBillingRateCommand command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return CreateResult(result);
    }

    /// <summary>
    /// Create and update reuse the request types already given to the base controller, reached here
    /// through named POST routes.
    /// </summary>
    [HttpPost("CreateContractBillingRate")]
    public virtual async Task<IActionResult> CreateContractBillingRate([FromBody] CreateOrganizationContractBillingRateCommand command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return CreateResult(result);
    }

    [HttpPost("UpdateContractBillingRate")]
    public virtual async Task<IActionResult> UpdateContractBillingRate([FromBody] UpdateOrganizationContractBillingRateCommand command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        // Update, and detach below, also go through CreateResult, so a successful change is
        // reported the same way as a creation.
        return CreateResult(result);
    }
    
    [HttpPost("DetachContractBillingRate")]
    public virtual async Task<IActionResult> DetachContractBillingRate([FromBody] DetachOrganizationContractBillingRateCommand command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return CreateResult(result);
    }

    /// <summary>
    /// The handler of this query decides which single rate it returns for the issue.
    /// </summary>
    [HttpGet("GetFirstForIssue")]
    public virtual async Task<IActionResult> GetFirstForIssue([FromQuery] GetOrganizationContractBillingRateFirstForIssueQuery q)
    {
        var result = await _mediator.Send<ICommandResult>(q);
        return GetResult(result);
    }
}
