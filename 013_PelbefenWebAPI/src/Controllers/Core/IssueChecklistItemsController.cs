/*
 * Exposes issue checklist items under api/Core/IssueChecklistItems. The list and single-item reads
 * come from the generic read base. On top of those, four POST actions close an item, resume an
 * item, reorder items and add a new to-do task to an issue. Each binds its command from the JSON
 * body, sends it through MediatR and reports the result through the base UpdateResult helper,
 * including the action that adds a task.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Core
{
    [Authorize]
    [ApiController]
    [Route("api/Core/[controller]")]
    public class IssueChecklistItemsController : NewReadController<GetIssueChecklistItemListQuery, GetIssueChecklistItemQuery>
    {
        public IssueChecklistItemsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpPost("Close")]
        public async Task<IActionResult> Close([FromBody] CloseIssueChecklistItemCommand command)
        {
            // The double await unwraps the finished wrapper task and then waits for the handler,
            // the same as awaiting Send directly.
            var result = await await Task.FromResult(_mediator.Send(command));
            return UpdateResult(result);
        }

        [HttpPost("Resume")]
        public async Task<IActionResult> Resume([FromBody] ResumeIssueChecklistItemCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return UpdateResult(result);
        }

        [HttpPost("UpdateIssueChecklistItemOrder")]
        public async Task<IActionResult> UpdateIssueChecklistItemOrder([FromBody] UpdateIssueChecklistItemOrderCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return UpdateResult(result);
        }

        /// <summary>
        /// Although this adds an item, it answers through UpdateResult rather than CreateResult, so
        /// clients see the same result shape as the other state changes here.
        /// </summary>
        [HttpPost("AddNewToDoTaskToIssue")]
        public async Task<IActionResult> AddNewToDoTaskToIssue([FromBody] AddIssueChecklistItemToIssueCommand command)
        {
            var result = await await Task.FromResult(_mediator.Send(command));
            return UpdateResult(result);
        }
    }
}
