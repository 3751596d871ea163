/*
 * Exposes Jira issue priorities under api/HelpDesk/JiraIssuePriorities through a base given only a
 * list query and a single-item query, unlike the five-type base used by the issue controllers.
 * GetAllForList adds a GET that binds an inline-list query from the query string and forwards it
 * through MediatR.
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
using Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/JiraIssuePriorities")]
    public class JiraIssuePrioritiesController : NewReadController<GetJiraIssuePrioritiesListQuery, GetJiraIssuePrioritiesQuery>
    {
        public JiraIssuePrioritiesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery]GetJiraIssuePriorityListInlineQuery query)
        {
            ICommandResult result = await _mediator.Send(query);
            return GetResult(result);
        }
    }
}
