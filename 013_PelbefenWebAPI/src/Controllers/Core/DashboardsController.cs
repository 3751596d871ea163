/*
 * Exposes dashboard endpoints under api/core/dashboards. NewCRUDController supplies the list, get,
 * create, update and delete actions for the dashboard query and command types. Three added actions
 * forward widget requests and a reset command through MediatR, and the class-level Authorize
 * covers all of them.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Dashboards.Commands;
using Pelbefen.Web.DTO.CMDB.Dashboards.Queries;
using Pelbefen.Web.DTO.Core.Dashboards.Commands;
using Pelbefen.Web.DTO.Core.Dashboards.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/dashboards")]
[Authorize]
[ApiController]
public class DashboardsController(DAOContext context, IMediator mediator, IMapper mapper)
    : NewCRUDController<GetDashboardListQuery, GetDashboardQuery, CreateDashboardCommand, UpdateDashboardCommand,
        DeleteDashboardCommand>(context, mediator, mapper)
{
    [HttpGet("GetWidget")]
    public virtual async Task<IActionResult> GetWidget([FromQuery] GetDashboardWidgetQuery command)
    {
        // The query's properties come from the query string, and Send dispatches it to its
        // registered handler. The reply is wrapped by the base GetResult helper.
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    [HttpGet("GetWidgetData")]
    public virtual async Task<IActionResult> GetWidgetData([FromQuery] GetDashboardWidgetDataQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    
    [HttpPost("ResetDashboardForAll/{id}")]
    public async Task<IActionResult> ResetDashboardForAll(Guid id)
    {
        // The route id is the only input. It is copied into a new ResetDashboardForAllCommand, and
        // the reply goes through UpdateResult instead of GetResult.
        var result = await _mediator.Send(new ResetDashboardForAllCommand() { Id = id });
        return UpdateResult(result);
    }
}
