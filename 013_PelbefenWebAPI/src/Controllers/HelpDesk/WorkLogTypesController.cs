/*
 * Manages work log types under api/HelpDesk/WorklogTypes through the generic CRUD base, with
 * RemoveWorkLogTypeCommand as its delete message. GetAllForParent adds a read that sends a node
 * list query, bound from the query string, to the mediator. Callers therefore pass its filters as
 * query-string fields.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

[Route("api/HelpDesk/WorklogTypes")]
[ApiController]
[Authorize]
public class WorkLogTypesController
    : NewCRUDController<GetWorkLogTypeListQuery, GetWorkLogTypeQuery, CreateWorkLogTypeCommand, UpdateWorkLogTypeCommand, RemoveWorkLogTypeCommand>
{
    public WorkLogTypesController(DAOContext context, MediatR.IMediator mediator, AutoMapper.IMapper mapper)
        : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Returns the node list the handler builds for the given parent, separate from the flat list
    /// served by the inherited GetAll.
    /// </summary>
    [HttpGet("GetAllForParent")]
    public virtual async Task<IActionResult> GetAllForParent([FromQuery] GetWorkLogTypeNodeListQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
}
