/*
 * Serves authenticated document-history requests under api/core/DocumentHistory. It inherits
 * whatever NewReadController provides for the two query types given as its type arguments, and
 * adds an inline list endpoint that sends its query through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.DocumentHistory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Route("api/core/DocumentHistory")]
    [ApiController]
    [Authorize]
    public class DocumentHistoryController : NewReadController<GetDocumentHistoryListQuery, GetDocumentHistoryQuery>
    {
        /// <summary>
        /// The mapper goes to the base class along with the context and mediator.
        /// </summary>
        public DocumentHistoryController(DAOContext context, IMediator mediator, IMapper mapper) :
    base(context, mediator, mapper)
        {
        }
        /// <summary>
        /// Retrieves a list of document history items for inline display
        /// </summary>
        [HttpGet("GetAllForDocumentInline")]
        public virtual async Task<IActionResult> GetAllForDocumentInline([FromQuery] GetDocumentHistoryInlineListQuery command)
        {
            // GetResult is inherited because this class declares none. The action is virtual, so a
            // derived controller can replace it.
            var q = await _mediator.Send(command);
            return GetResult(q);
        }
    }
}
