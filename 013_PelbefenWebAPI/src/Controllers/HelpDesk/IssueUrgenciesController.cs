/*
 * Serves issue urgencies under api/HelpDesk/IssueUrgencies and adds one GET action to the base
 * endpoints. GetAllForList maps query-string parameters onto the properties of its inline-list
 * query object, sends that object through MediatR and returns the inherited GetResult of the
 * awaited result.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/IssueUrgencies")]
    public class IssueUrgenciesController : NewCRUDController<GetIssueUrgencyListQuery, GetIssueUrgencyQuery, CreateIssueUrgencyCommand, UpdateIssueUrgencyCommand, RemoveIssueUrgencyCommand>
    {
        public IssueUrgenciesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery]GetIssueUrgencyListInlineListQuery command)
        {
            ICommandResult result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
