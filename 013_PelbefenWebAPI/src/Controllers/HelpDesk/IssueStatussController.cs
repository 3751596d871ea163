/*
 * Serves issue statuses over HTTP. A generic base, given five request types, supplies the core
 * endpoints, and this class adds two GET lookups. Each added action binds its request from the
 * query string, sends it through MediatR to the handler registered for that type, and turns the
 * awaited ICommandResult into a response with the inherited GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    /// <summary>
    /// The route is a fixed string, so renaming the class leaves the URL unchanged, unlike a
    /// [controller] token.
    /// </summary>
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/IssueStatuses")]
    public class IssueStatussController : NewCRUDController<GetIssueStatusListQuery, GetIssueStatusQuery, CreateIssueStatusCommand, UpdateIssueStatusCommand, RemoveIssueStatusCommand>
    {
        public IssueStatussController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("GetIssueStatusId")]
        public async Task<IActionResult> GetIssueStatusId([FromQuery]GetIssueStatusIdQuery command)
        {
            ICommandResult result = await _mediator.Send(command);
            return GetResult(result);
        }
        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery]GetIssueStatusListInlineListQuery command)
        {
            ICommandResult result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
