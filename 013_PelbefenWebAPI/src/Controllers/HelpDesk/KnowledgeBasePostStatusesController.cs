/*
 * Exposes knowledge base post statuses over HTTP. It hands the generic base five request types:
 * list, single item, create, update and remove. It adds one lookup that resolves a status id from
 * a system code.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
    [Route("api/HelpDesk/[controller]")]
    public class KnowledgeBasePostStatusesController : NewCRUDController<
        GetKnowledgeBasePostStatusListQuery,
        GetKnowledgeBasePostStatusQuery,
        CreateKnowledgeBasePostStatusCommand,
        UpdateKnowledgeBasePostStatusCommand,
        RemoveKnowledgeBasePostStatusCommand>
    {
        public KnowledgeBasePostStatusesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Binds the query from the query string and sends it to the MediatR handler registered for
        /// its type.
        /// </summary>
        [HttpGet("GetIdBySystemCode")]
        public virtual async Task<IActionResult> GetIdBySystemCode([FromQuery] GetKnowledgeBasePostStatusIdQuery q)
        {
            var commandResult = await _mediator.Send(q);
            return GetResult(commandResult);
        }
    }
}
