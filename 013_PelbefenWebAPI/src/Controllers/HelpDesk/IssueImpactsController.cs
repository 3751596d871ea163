/*
 * Provides create, read, update and remove endpoints for issue impacts by closing the generic CRUD
 * base over the five impact queries and commands. It also adds one GET endpoint that sends an
 * inline list query through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [ApiController]
    [Authorize, Route("api/HelpDesk/[controller]")]
    public class IssueImpactsController : NewCRUDController<
        GetIssueImpactListQuery,
        GetIssueImpactQuery,
        CreateIssueImpactCommand,
        UpdateIssueImpactCommand,
        RemoveIssueImpactCommand>
    {
        public IssueImpactsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {

        }

        /// <summary>
        /// Not declared virtual, so a subclass cannot override it; it resolves to
        /// api/HelpDesk/IssueImpacts/GetAllForList.
        /// </summary>
        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery] GetIssueImpactListInlineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
