/*
 * Exposes read-only GET endpoints for issue history. Each endpoint binds a query from the request,
 * sends it through MediatR, and turns the handler's result into a response with the inherited
 * GetResult. The controller keeps no state of its own; it hands the data context and mediator to
 * the base class.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries;
using System;
using System.Net.Mime;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [ApiController]
    [Authorize, Route("api/HelpDesk/[controller]")]
    public class IssueHistoryController : BaseController
    {
        public IssueHistoryController(DAOContext context, IMediator mediator, IMapper mapper)
            : base(context: context, mediator: mediator)
        {

        }

        [HttpGet("{id}")]
        public virtual async Task<IActionResult> Get(Guid id, [FromQuery] GetIssueHistoryQuery command)
        {
            // The route segment overwrites any Id bound from the query string. It has to be set
            // before Send so that the handler sees the route value.
            command.Id = id;
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllForIssueInline")]
        public virtual async Task<IActionResult> GetAllForIssueInline([FromQuery] GetIssueHistoryInlineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
        
        /// <summary>
        /// Clients reach this action at GetHistoryProtocolList, because the attribute sets the path
        /// and the method name does not.
        /// </summary>
        [HttpGet("GetHistoryProtocolList")]
        public virtual async Task<IActionResult> GetCommentProtocolList([FromQuery] GetIssueHistoryProtocolListQuery q)
        {
            
            var result = await _mediator.Send(q);
            return GetResult(result);
        }
    }
}
