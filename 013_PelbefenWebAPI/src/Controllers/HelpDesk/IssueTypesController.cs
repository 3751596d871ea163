/*
 * Serves issue types under api/HelpDesk/IssueTypes and adds three GET lookups to the endpoints the
 * generic base supplies. Each lookup binds a query object from the query string, sends it through
 * MediatR and hands the awaited ICommandResult to GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/IssueTypes")]
    public class IssueTypesController : NewCRUDController<GetIssueTypeListQuery, GetIssueTypeQuery, CreateIssueTypeCommand, UpdateIssueTypeCommand, RemoveIssueTypeCommand>
    {
        public IssueTypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
		
		/// <summary>
		/// Virtual, like the two lookups below, so a subclass can replace its behaviour.
		/// </summary>
		[HttpGet("GetByTypeCode")]
        public virtual async Task<IActionResult> GetByTypeCode([FromQuery]GetIssueTypeByCodeQuery command)
        {
            ICommandResult result = await _mediator.Send(command);
            return GetResult(result);
        }
        [HttpGet("GetIssueTypeIdBySystemCode")]
        public virtual async Task<IActionResult> GetIssueTypeCodeById([FromQuery] GetIssueTypeIdBySystemCodeQuery q)
        {
            ICommandResult result = await _mediator.Send(q);
            return GetResult(result);
        }
        [HttpGet("GetIssueTypeSystemCodeById")]
        public virtual async Task<IActionResult> GetIssueTypeCodeById([FromQuery] GetIssueTypeCodeByIdQuery q)
        {
            ICommandResult result = await _mediator.Send(q);
            return GetResult(result);
        }
    }
}
