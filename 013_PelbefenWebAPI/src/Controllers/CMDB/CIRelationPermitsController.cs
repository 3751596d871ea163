using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.CMDB {
[Route("api/cmdb/cirelationpermits")]
[ApiController]
[Authorize]
public class CIRelationPermitsController : NewCRUDController<GetCIRelationPermitsListQuery, GetCIRelationPermitQuery, CreateCIRelationPermitCommand, UpdateCIRelationPermitCommand, DeleteCIRelationPermitCommand> {
    public CIRelationPermitsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper) { }

    /// <summary>
    /// Retrieves derived CI relation permits based on the specified query.
    /// </summary>
    /// <remarks>This method sends the provided query to the appropriate handler and returns the result as an
    /// HTTP response. Ensure that the query parameters are correctly specified to obtain the desired permits.</remarks>
    /// <param name="query">The query object containing the parameters for retrieving the derived permits. Must not be null.</param>
    /// <returns>An <see cref="IActionResult"/> representing the outcome of the operation, including the derived permits if
    /// successful.</returns>
    [HttpGet("derivedpermits")]
    public virtual async Task<IActionResult> GetDerivedPermits([FromQuery] GetCIRelationDerivedPermitsQuery query) {
        // The handler builds the derived permits; this action only forwards the bound query
        // string.
        var result = await _mediator.Send(query);
        // GetResult shapes the handler result into the HTTP response, as the other read endpoints
        // here do.
        return GetResult(result);
    }
}
}
