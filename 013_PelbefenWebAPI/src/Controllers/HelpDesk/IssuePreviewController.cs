/*
 * Serves issue previews read-only. The generic read base class handles list and single lookups for
 * the preview queries. GetAllForIssueInline adds an inline list that is bound from the query
 * string, sent through MediatR and shaped by GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [ApiController]
    [Authorize, Route("api/HelpDesk/[controller]")]
    public class IssuePreviewController : NewReadController<GetIssuePreviewListQuery, GetIssuePreviewQuery>
    {
        public IssuePreviewController(DAOContext context, IMediator mediator, IMapper mapper)
            : base(context, mediator, mapper)
        {

        }

        /// <summary>
        /// Resolves to GET api/HelpDesk/IssuePreview/GetAllForIssueInline.
        /// </summary>
        [HttpGet("GetAllForIssueInline")]
        public virtual async Task<IActionResult> GetAllForIssueInline([FromQuery] GetIssuePreviewInlineListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }
    }
}
