/*
 * Serves organizational structures. The inherited CRUD routes cover single records. The added
 * actions read children, records filtered by organization and parent id, list and grid views, and
 * a path to the root. Every added action binds one request, sends it through MediatR and returns
 * the ICommandResult through the inherited GetResult, so the status mapping stays in the base
 * controller.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/organizationalstructures")]
[ApiController]
[Authorize]
public class OrganizationalStructuresController(DAOContext context, IMediator mediator, IMapper mapper) : NewCRUDController<GetOrganizationalStructuresListQuery, GetOrganizationalStructureQuery, CreateOrganizationalStructureCommand, UpdateOrganizationalStructureCommand, DeleteOrganizationalStructureCommand>(context, mediator, mapper)
{
    [HttpGet("GetAllChild")]
    public async Task<IActionResult> GetAllChild([FromQuery] GetChildOrganizationalStructureListQuery command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return GetResult(result);
    }
    
    [HttpGet("GetAllByOrganizationIdParentId")]
    public async Task<IActionResult> GetAllByOrganizationIdParentId([FromQuery] GetOrganizationParentOrganizationalStructuresListQuery command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return GetResult(result);
    }

    [HttpGet("GetAllForList")]
    public async Task<IActionResult> GetAllForList([FromQuery] GetOrganizationalStructureForListListQuery command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return GetResult(result);
    }

    /// <summary>
    /// The path to the root has two entry points. This GET binds a query from the query string,
    /// while the POST below reads a different command type from the request body.
    /// </summary>
    [HttpGet("GetPathToRoot")]
    public async Task<IActionResult> GetPathToRoot([FromQuery] GetPathToRootListQuery command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return GetResult(result);
    }

    [HttpPost("GetPathToRootPost")]
    public async Task<IActionResult> GetPathToRootPost([FromBody] GetPathToRootCommand command)
    {
        // Although it is a POST, its result goes through GetResult like the reads.
        var result = await _mediator.Send<ICommandResult>(command);
        return GetResult(result);
    }

    /// <summary>
    /// This uses the same query type as the inherited list route, so both routes reach the same
    /// handler.
    /// </summary>
    [HttpGet("GetAllForGrid")]
    public async Task<IActionResult> GetAllForGrid([FromQuery] GetOrganizationalStructuresListQuery command)
    {
        var result = await _mediator.Send<ICommandResult>(command);
        return GetResult(result);
    }
}
