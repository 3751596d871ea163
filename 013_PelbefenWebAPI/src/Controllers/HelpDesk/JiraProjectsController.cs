/*
 * Exposes Jira projects through a base given two query types, and adds one GET list action that
 * forwards its query through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.JiraProject.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/[controller]")]
    public class JiraProjectsController : NewReadController<GetJiraProjectListInlineQuery, GetJiraProjectQuery>
    {
        public JiraProjectsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery]GetJiraProjectListInlineQuery query)
        {
            ICommandResult result = await _mediator.Send(query);
            return GetResult(result);
        }
    }
}
