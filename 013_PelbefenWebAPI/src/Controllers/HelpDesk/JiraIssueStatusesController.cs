/*
 * Exposes Jira issue statuses under api/HelpDesk/JiraIssueStatuses through a base given only a
 * list query and a single-item query, with no command types. The added GetAllForList binds its
 * inline query from the query string, sends it through MediatR and returns the inherited GetResult
 * of the awaited ICommandResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/JiraIssueStatuses")]
    public class JiraIssueStatusesController : NewReadController<GetJiraIssueStatusesListQuery, GetJiraIssueStatusesQuery>
    {
        public JiraIssueStatusesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery]GetJiraIssueStatusListInlineQuery query)
        {
            ICommandResult result = await _mediator.Send(query);
            return GetResult(result);
        }
    }
}
