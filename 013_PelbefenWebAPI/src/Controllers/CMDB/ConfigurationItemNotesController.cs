/*
 * Manages notes on configuration items at api/CMDB/ConfigurationItemNotes, where the [controller]
 * token supplies the last segment. It builds on NewCRUDController and adds a widget data query
 * plus a delete that addresses a note through the item that owns it.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.CMDB {
[Authorize]
[ApiController]
[Route("api/CMDB/[controller]")]
public class ConfigurationItemNotesController : NewCRUDController<GetConfigurationItemNoteListQuery,
                                                                       GetConfigurationItemNoteQuery,
                                                                       CreateConfigurationItemNoteCommand,
                                                                       UpdateConfigurationItemNoteCommand,
                                                                       DeleteConfigurationItemNoteCommand> {
    public ConfigurationItemNotesController(DAOContext context, IMediator mediator, IMapper mapper)
        : base(context, mediator, mapper) {
    }



    [HttpGet("GetCINoteWidgetDataList")]
    public async Task<IActionResult> GetCINoteWidgetDataList([FromQuery] GetCINoteWidgetDataListQuery q) {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// Both ids come from the path, as in DELETE api/CMDB/ConfigurationItemNotes/{itemId}/{noteId}.
    /// Because ApiController is applied, a segment that does not parse as a Guid leaves model state
    /// invalid, and the request is answered with 400 before this body runs.
    /// </summary>
    [HttpDelete("{configurationItemId}/{id}")]
    public async Task<IActionResult> Delete(Guid configurationItemId, Guid id) {
        var command = new DeleteConfigurationItemNoteCommand { Id = id, ConfigurationItemId = configurationItemId };
        var result = await _mediator.Send(command);
        return DeleteResult(result);
    }
}
}
