/*
 * Serves issue HTTP request history over GET. The generic read base class, typed with the list and
 * single-item queries, handles plain reads. Two extra endpoints pass their query-string-bound
 * queries through MediatR and the inherited GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [ApiController]
    [Authorize, Route("api/HelpDesk/[controller]")]
    public class IssueHttpRequestHistoryController : NewReadController<GetIssueHttpRequestHistoryListQuery, GetIssueHttpRequestHistoryQuery>
    {
        public IssueHttpRequestHistoryController(DAOContext context, IMediator mediator, IMapper mapper)
            : base(context, mediator, mapper)
        {

        }

        [HttpGet("GetAllForIssueInline")]
        public virtual async Task<IActionResult> GetAllForIssueInline([FromQuery] GetIssueHttpRequestHistoryInlineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Clients call this at AnyHttpRequestHistoryForIssue, not by the method name
        /// GetAnyHttpRequests, because the attribute fixes the path.
        /// </summary>
        [HttpGet("AnyHttpRequestHistoryForIssue")]
        public virtual async Task<IActionResult> GetAnyHttpRequests([FromQuery] GetAnyHttpRequestHistoryForIssueQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
