/*
 * Binds the generic CRUD base class to the person-duty list and single-item queries and to the
 * create, update and delete commands. It adds one GET endpoint that binds its query from the query
 * string, sends it through the mediator and hands the result to the base class's GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/personDuties")]
[ApiController]
[Authorize]
public class PersonDutiesController : NewCRUDController
    <
    GetPersonDutiesListQuery,
    GetPersonDutyQuery,
    CreatePersonDutyCommand,
    UpdatePersonDutyCommand,
    DeletePersonDutyCommand>
{
    public PersonDutiesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    [HttpGet("GetActivePersonDuties")]
    public virtual async Task<Microsoft.AspNetCore.Mvc.IActionResult> GetActivePersonDuties([FromQuery] GetActivePersonDutiesListQuery command)
    {
        // The query object is named command but is dispatched through the mediator the same way as
        // the commands.
        ICommandResult result = await _mediator.Send(command);
        return GetResult(result);
    }
}
