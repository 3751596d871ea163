/*
 * Serves billing-rate unit multipliers for organization contracts. The inherited CRUD routes
 * handle single items and changes. Two extra GETs each bind a query from the query string, send it
 * through MediatR and return the result through the inherited GetResult. The class-level Authorize
 * attribute also covers these two actions.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/OrganizationContractBillingRateUnitMultiplier")]
[ApiController]
[Authorize]
public class OrganizationContractBillingRateUnitMultiplierController(DAOContext context, IMediator mediator, IMapper mapper) : NewCRUDController<GetOrganizationContractBillingRateUnitMultiplierListQuery, GetOrganizationContractBillingRateUnitMultiplierQuery, CreateOrganizationContractBillingRateUnitMultiplierCommand, UpdateOrganizationContractBillingRateUnitMultiplierCommand, DeleteOrganizationContractBillingRateUnitMultiplierCommand>(context, mediator, mapper)
{
    /// <summary>
    /// This list query is a different type from the base list route's, so its own handler answers
    /// it.
    /// </summary>
    [HttpGet("GetAllForList")]
    public virtual async Task<IActionResult> GetAllForList([FromQuery] GetOrganizationContractBillingRateUnitMultiplierListInLineListQuery command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return GetResult(result);
    }

    /// <summary>
    /// The parameter is named command but carries a query. The handler's result is returned the
    /// same way as every other read.
    /// </summary>
    [HttpGet("GetForPerson")]
    public virtual async Task<IActionResult> GetForPerson([FromQuery] GetOrganizationContractBillingRateUnitMultiplierForPersonQuery command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return GetResult(result);
    }
}
