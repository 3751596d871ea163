/*
 * Offers one read endpoint, api/Core/AttributeValues/AttributeHints, which passes query-string
 * filters to the mediator and returns the hint list its handler builds. The class carries no
 * Authorize attribute of its own.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.AttributeValues.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/Core/[controller]")]
[ApiController]
public class AttributeValuesController : BaseController
{
    public AttributeValuesController(DAOContext context, MediatR.IMediator mediator, AutoMapper.IMapper mapper) :
        base(context, mediator)
    {
    }
    [HttpGet("AttributeHints")]
    public virtual async Task<IActionResult> GetAttributeHints([FromQuery] GetAttributeValueHintListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
}
