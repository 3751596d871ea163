/*
 * Exposes notification queue endpoints on top of NewReadController, which receives the list and
 * single-item query types as generic arguments. Each action binds or builds a query or command,
 * sends it through the mediator and converts the result with the base helper for its verb:
 * GetResult for reads, UpdateResult for the status change and DeleteResult for removals. The
 * caller-scoped delete commands carry no data, so their handlers decide whose entries are removed.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.NotificationQueue;
using Pelbefen.Web.DTO.Core.NotificationQueue.Commands;
using Pelbefen.Web.DTO.Core.NotificationQueue.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    [Route("api/core/[controller]")]
    [ApiController]
    public class NotificationQueueController : NewReadController<GetNotificationQueueListQuery, GetNotificationQueueQuery>
    {
        public NotificationQueueController(IMediator mediator, DAOContext DAOContext, IMapper mapper) : base(DAOContext, mediator, mapper)
        {
        }

        /// <summary>
        /// Query-string parameters bind into the query object, and the handler result passes
        /// unchanged through GetResult.
        /// </summary>
        [HttpGet("forCaller")]
        public async Task<IActionResult> GetForCaller([FromQuery] GetWWWNotificationQueueListForCallerQuery query)
        {
            var result = await _mediator.Send(query);

            return GetResult(result);
        }

        [HttpGet("AllForCaller")]
        public async Task<IActionResult> GetAllForCaller([FromQuery] GetNotificationQueueForCallerListQuery query)
        {
            var result = await _mediator.Send(query);

            return GetResult(result);
        }

        [HttpPost("UpdateStatus")]
        public virtual async Task<IActionResult> UpdateStatus([FromBody] UpdateNotificationQueueEntryStatusCommand command)
        {
            var result = await _mediator.Send(command);

            return UpdateResult(result);
        }

        [HttpDelete("{id}")]
        public virtual async Task<IActionResult> Delete([FromRoute] Guid id)
        {
            // The route id is the only input and is copied into the removal command.
            var command = new RemoveNotificationQueueCommand { Id = id };

            var result = await _mediator.Send(command);

            return DeleteResult(result);
        }

        [HttpDelete("DeleteAllWwwForCaller")]
        public virtual async Task<IActionResult> DeleteAllWwwForCaller()
        {
            var command = new RemoveAllWwwNotificationQueueForCallerCommand();

            var result = await _mediator.Send(command);

            return DeleteResult(result);
        }

        [HttpDelete("DeleteAllMobileForCaller")]
        public virtual async Task<IActionResult> DeleteAllMobileForCaller()
        {
            var command = new RemoveAllMobileNotificationQueueForCallerCommand();

            var result = await _mediator.Send(command);

            return DeleteResult(result);
        }

    }
}
