/*
 * Provides CRUD endpoints for issue relation contexts through the generic base class. It adds two
 * code-based lookups that send query-string-bound queries through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries;
using System;
using System.Net.Mime;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [ApiController]
    [Authorize, Route("api/HelpDesk/[controller]")]
    public class IssueRelationContextsController : NewCRUDController<
        GetIssueRelationContextListQuery,
        GetIssueRelationContextQuery,
        CreateIssueRelationContextCommand,
        UpdateIssueRelationContextCommand,
        RemoveIssueRelationContextCommand>
    {
        public IssueRelationContextsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {

        }

        /// <summary>
        /// Path: api/HelpDesk/IssueRelationContexts/GetBySystemCode.
        /// </summary>
        [HttpGet("GetBySystemCode")]
        public virtual async Task<IActionResult> GetBySystemCode([FromQuery] GetIssueRelationContextBySystemCodeQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetIssueRelationContextIdByCode")]
        public async Task<ActionResult<Guid?>> GetIssueRelationContextIdByCode([FromQuery] GetIssueRelationContextIdByCodeQuery q)
        {
            // Unlike GetBySystemCode, this action skips GetResult. The value from Send converts
            // implicitly to ActionResult<Guid?> and is written as the response, so the outcome
            // depends only on that value.
            var result = await _mediator.Send(q);
            return result;
        }
    }
}
