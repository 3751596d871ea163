/*
 * Serves UI view definitions at api/settings/UIViewDefinitions to authenticated callers, with CRUD
 * from NewCRUDController plus three actions. Two POSTs reply through UpdateResult: one sends
 * ResetViewForAllCommand for a single id, and one imports definitions from the request body. A GET
 * sends a TranslateFilterQuery for one id.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Settings
{
  [Route("api/settings/UIViewDefinitions")]
  [ApiController]
  [Authorize]

  public class UIViewDefinitionsController : NewCRUDController<GetUIViewDefinitionListQuery, GetUIViewDefinitionQuery, CreateUIViewDefinitionCommand, UpdateUIViewDefinitionCommand, DeleteUIViewDefinitionCommand>
  {
    public UIViewDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// This id segment has no route constraint, so a non-GUID value still matches the route but
    /// fails binding, which [ApiController] turns into a 400 response.
    /// </summary>
    [HttpPost("ResetViewForAll/{id}")]
    public async Task<IActionResult> ResetViewForAll(Guid id)
    {
      var c = await _mediator.Send(new ResetViewForAllCommand() { Id = id });
      var m = c as ICommandResult;
      return UpdateResult(m);
    }

    [HttpPost("ImportMultiple")]
    public async Task<IActionResult> ImportMultiple([FromBody] ImportUIViewDefinitionCommand command)
    {
      var m = await _mediator.Send(command);
      var c = m as ICommandResult;
      return UpdateResult(c);
    }

    /// <summary>
    /// The :guid constraint here makes a non-GUID segment miss the route entirely instead of
    /// failing binding.
    /// </summary>
    [HttpGet("TranslateFilter/{id:guid}")]
    public async Task<IActionResult> TranslateFilter(Guid id)
    {
      var m = await _mediator.Send(new Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries.TranslateFilterQuery()
      {
        Id = id
      });
      var c = m as ICommandResult;
      return GetResult(c);
    }
  }
}
