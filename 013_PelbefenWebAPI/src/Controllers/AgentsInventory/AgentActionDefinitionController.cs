/*
 * Serves agent action definitions through the generic CRUD base, closed over the five matching
 * query and command types. It adds a grid list endpoint at
 * api/AgentsInventory/AgentActionDefinition/GetAllForGrid.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.AgentsInventory;
[ApiController]
[Route("api/AgentsInventory/[controller]")]
public class AgentActionDefinitionController : NewCRUDController<
    GetAgentActionDefinitionListQuery, // ListQuery
    GetAgentActionDefinitionQuery, // GetQuery
    CreateAgentActionDefinitionCommand, // CreateCommand
    UpdateAgentActionDefinitionCommand, // UpdateCommand
    DeleteAgentActionDefinitionCommand // RemoveCommand
>
{

    public AgentActionDefinitionController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Query-string values bind into the inline list query, which MediatR hands to its handler. The
    /// ICommandResult then goes through the base GetResult, the same path the other read actions in
    /// these controllers use.
    /// </summary>
    [HttpGet("GetAllForGrid")]
    public async Task<IActionResult> GetAllForGrid([FromQuery] GetAgentActionDefinitionInlineListQuery q)
    {
        ICommandResult d = await _mediator.Send(q);
        return GetResult(d);
    }
}
