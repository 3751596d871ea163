/*
 * Serves data file import records at api/core/DataFileImport, where the [controller] token becomes
 * the class name without the Controller suffix. The standard CRUD actions come from
 * NewCRUDController, and one added action runs an import.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.DataFileImport.Commands;
using Pelbefen.Web.DTO.Core.DataFileImport.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/[controller]")]
[Authorize]
[ApiController]
public class DataFileImportController(DAOContext context, IMediator mediator, IMapper mapper)
    : NewCRUDController<GetDataFileImportListQuery, GetDataFileImportQuery, CreateDataFileImportCommand,
        UpdateDataFileImportCommand, DeleteDataFileImportCommand>(context, mediator, mapper)
{
    [HttpPost("DoImport")]
    public async Task<IActionResult> DoImport(ImportDataFileCommand command)
    {
        // With no source attribute, ApiController binds this complex command from the JSON body.
        // The handler's result is returned through Ok as a plain 200, bypassing the base result
        // helpers.
        var result = await _mediator.Send(command);
        return Ok(result);
    }
}
