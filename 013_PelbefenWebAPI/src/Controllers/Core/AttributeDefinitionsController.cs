/*
 * Serves attribute definitions at the fixed route api/core/AttributeDefinitions. It adds four
 * read-only lookups to the create, read, update and delete actions inherited from
 * NewCRUDController. Each extra lookup binds its query from the query string, sends it to the
 * mediator and lets GetResult shape the reply.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.API.Controllers.Core;
[Route("api/core/AttributeDefinitions")]
[ApiController]
[Authorize]
public class AttributeDefinitionsController
    : NewCRUDController<GetAttributeDefinitionListQuery, GetAttributeDefinitionQuery, CreateAttributeDefinitionCommand, UpdateAttributeDefinitionCommand, DeleteAttributeDefinitionCommand>
{
    public AttributeDefinitionsController(DAOContext context, MediatR.IMediator mediator, AutoMapper.IMapper mapper) :
        base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Takes the name as a query-string field and returns whatever id the handler resolves for it.
    /// </summary>
    [HttpGet("GetAttributeIdByName")]
    public async Task<IActionResult> GetAttributeIdByName([FromQuery] GetAttributeIdByNameQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// Looks up a single attribute by its system code rather than by id or name.
    /// </summary>
    [HttpGet("GetAttributeBySystemCode")]
    public async Task<IActionResult> GetAttributeBySystemCode([FromQuery] GetAttributeBySystemCodeQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// Returns only the definitions the handler counts as user-defined, filtered by any fields set
    /// on the query.
    /// </summary>
    [HttpGet("GetAllUserDefinedAttributeDefinition")]
    public async Task<IActionResult> GetAllUserDefinedAttributeDefinition([FromQuery] GetAllUserDefinedAttributeDefinitionQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// Both filters arrive as fields of one query object, so they are bound together by name from
    /// the query string.
    /// </summary>
    [HttpGet("GetAttributeDefinitionForTypeAndBusinessObject")]
    public async Task<IActionResult> GetAttributeDefinitionForTypeAndBusinessObject ([FromQuery] GetAttributeDefinitionForTypeAndBusinessObjectQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
}
