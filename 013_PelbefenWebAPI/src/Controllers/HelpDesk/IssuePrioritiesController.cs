/*
 * Exposes issue priorities through the generic CRUD base, typed with the priority list, item,
 * create, update and remove messages. It adds a GetAllForList endpoint whose query is bound from
 * the query string and sent through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [ApiController]
    [Authorize, Route("api/HelpDesk/[controller]")]
    public class IssuePrioritiesController : NewCRUDController<
        GetIssuePriorityListQuery,
        GetIssuePriorityQuery,
        CreateIssuePriorityCommand,
        UpdateIssuePriorityCommand,
        RemoveIssuePriorityCommand>
    {
        public IssuePrioritiesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {

        }

        /// <summary>
        /// Non-virtual, so a subclass cannot replace it; the path is
        /// api/HelpDesk/IssuePriorities/GetAllForList.
        /// </summary>
        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery] GetIssuePriorityListInlineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
