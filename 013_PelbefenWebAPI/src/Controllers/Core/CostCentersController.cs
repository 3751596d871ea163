/*
 * Exposes cost centers on api/core/costcenters through NewCRUDController, whose delete slot is
 * filled by RemoveCostCenterCommand. It adds GetAllForList, which binds an inline list query from
 * the query string and returns the handler's result unchanged through GetResult.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.CostCenter.Commands;
using Pelbefen.Web.DTO.Core.CostCenter.Queries;

namespace Pelbefen.Web.API.Controllers.Core;
[Route("api/core/costcenters")]
[ApiController]
[Authorize]
public class CostCentersController
    : NewCRUDController<GetCostCenterListQuery, GetCostCenterQuery, CreateCostCenterCommand, UpdateCostCenterCommand, RemoveCostCenterCommand>
{
    public CostCentersController(DAOContext context, MediatR.IMediator mediator, AutoMapper.IMapper mapper) :
        base(context, mediator, mapper)
    {
    }

    [HttpGet("GetAllForList")]
    public virtual async Task<IActionResult> GetAllForList([FromQuery] GetCostCenterListInlineListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
}
