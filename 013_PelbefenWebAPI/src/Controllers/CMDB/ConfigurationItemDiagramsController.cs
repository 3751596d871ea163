/*
 * Handles configuration item diagrams at api/cmdb/ConfigurationItemDiagrams. NewCRUDController
 * supplies the base behaviour, and this class adds one list-data read and two updates, each of
 * which sends its request through MediatR and wraps the response.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.CMDB {
[Authorize]
[ApiController]
[Route("api/cmdb/ConfigurationItemDiagrams")]
public class ConfigurationItemDiagramsController : NewCRUDController<GetConfigurationItemDiagramListDataQuery, GetConfigurationItemDiagramQuery, CreateConfigurationItemDiagramCommand, UpdateConfigurationItemDiagramCommand, RemoveConfigurationItemDiagramCommand> {
    public ConfigurationItemDiagramsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper) {
    }

    /// <summary>
    /// Binds the same query type that is given to the base class as its list query and exposes it
    /// again under its own route.
    /// </summary>
    [HttpGet("GetDiagramListData")]
    public virtual async Task<IActionResult> GetDiagramListData([FromQuery] GetConfigurationItemDiagramListDataQuery command) {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// Unlike UpdateCIDiagramData, the position command is bound from the query string even though
    /// this is a POST, so callers send its fields as URL parameters.
    /// </summary>
    [HttpPost("SetCIPosition")]
    public virtual async Task<IActionResult> SetConfigurationItemPosition([FromQuery] UpdateConfigurationItemPositionCommand command) {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPost("UpdateCIDiagramData")]
    public async Task<IActionResult> UpdateCIDiagramData([FromBody] UpdateConfigurationItemDiagramDataCommand command) {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }
}
}
