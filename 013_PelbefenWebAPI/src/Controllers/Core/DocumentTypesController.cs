/*
 * Provides the standard document type CRUD at api/core/documentTypes through NewCRUDController. It
 * adds one read action that looks up a document type's system code.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.DocumentType.Commands;
using Pelbefen.Web.DTO.Core.DocumentType.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/documentTypes")]
[Authorize]
[ApiController]
public class DocumentTypesController(DAOContext context, IMediator mediator, IMapper mapper)
    : NewCRUDController<GetDocumentTypeListQuery, GetDocumentTypeQuery, CreateDocumentTypeCommand,
        UpdateDocumentTypeCommand, RemoveDocumentTypeCommand>(context, mediator, mapper)
{
    [HttpGet("GetDocumentTypeSystemCode")]
    public async Task<IActionResult> GetCITypeSystemCode([FromQuery] GetDocumentTypeSystemCodeQuery q)
    {
        // Clients reach this through the route GetDocumentTypeSystemCode, not through the method
        // name GetCITypeSystemCode. The query is filled from the query string, sent to its MediatR
        // handler, and the reply is wrapped by GetResult.
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
}
