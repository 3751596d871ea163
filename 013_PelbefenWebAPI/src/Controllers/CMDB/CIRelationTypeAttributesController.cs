/*
 * Manages the attributes attached to CI relation types at api/cmdb/cirelationtypeattributes,
 * building on NewCRUDController with one extra delete route. That route builds the same delete
 * command type the base class is configured with, but fills it from two path segments.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.CMDB {
[Route("api/cmdb/cirelationtypeattributes")]
[ApiController]
[Authorize]
public class CIRelationTypeAttributesController : NewCRUDController<GetCIRelationTypeAttributeListQuery, GetCIRelationTypeAttributeQuery, CreateCIRelationTypeAttributeCommand, UpdateCIRelationTypeAttributeCommand, DeleteCIRelationTypeAttributeCommand> {
    public CIRelationTypeAttributesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper) { }

    /// <summary>
    /// Removes an attribute from a CI relation type
    /// </summary>
    /// <param name="ciTypeId"></param>
    /// <param name="attributeId"></param>
    [HttpDelete("RemoveAttribute/{ciTypeId}/{attributeId}")]
    public virtual async Task<IActionResult> RemoveAttribute(Guid ciTypeId, Guid attributeId) {
        // The command is identified by a pair of ids rather than by a single record id, so DELETE
        // .../RemoveAttribute/{a}/{b} sets CITypeId to a and AttributeId to b.
        var result = await _mediator.Send(new DeleteCIRelationTypeAttributeCommand { CITypeId = ciTypeId, AttributeId = attributeId });
        return DeleteResult(result);
    }
}
}
