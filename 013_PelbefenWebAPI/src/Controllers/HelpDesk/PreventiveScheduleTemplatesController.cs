/*
 * Exposes HTTP endpoints for preventive schedule templates, with the generic CRUD base closed over
 * the schedule's list, single, create, update and remove request types. Two extra actions add and
 * drop parameter assignments. Each of them builds or binds a MediatR request, sends it through the
 * base class's _mediator, and turns the returned ICommandResult into a response through a base
 * helper.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.PreventiveScheduleParameters.Commands;
using Pelbefen.Web.DTO.HelpDesk.Spares.Commands;
using Pelbefen.Web.DTO.HelpDesk.Spares.Queries;
using Pelbefen.Web.DTO.HelpDesk.SpareType.Queries;
using Pelbefen.Web.DTO.HelpDesk.SpareType.Queries.Idnex;
using Pelbefen.Web.DTO.HelpDesk.SpareType.Queries.ListItems;
using Pelbefen.Web.DTO.HelpDesk.PreventiveChecklistItems.Queries;
using Pelbefen.Web.DTO.HelpDesk.PreventiveChecklistItems.Commands;
using Pelbefen.Web.DTO.HelpDesk.PreventiveSchedule.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

[Authorize]
[ApiController]
[Route("api/HelpDesk/PreventiveScheduleTemplates")]
public class PreventiveScheduleTemplatesController(DAOContext context, IMediator mediator, IMapper mapper) : NewCRUDController<
	GetPreventiveScheduleListQuery,
	GetPreventiveScheduleQuery,
	CreatePreventiveScheduleCommand,
	UpdatePreventiveScheduleCommand,
	RemovePreventiveScheduleCommand>(context, mediator, mapper)
{

	/// <summary>
	/// Binds the whole assignment command from the JSON body and dispatches it unchanged.
	/// </summary>
	[HttpPost]
	[Route("AssignParameters")]
	public virtual async Task<IActionResult> AssignParameters([FromBody] AssignPreventiveScheduleParametersCommand cmd)
	{
		ICommandResult result = await _mediator.Send(cmd);
		return GetResult(result);
	}

	/// <summary>
	/// Both ids are simple parameters, so ApiController binding reads them from the query string.
	/// They are packed into a removal command before dispatch, and the result goes through
	/// DeleteResult rather than GetResult.
	/// </summary>
	[HttpDelete]
	[Route("RemoveParameterAssignment")]
	public virtual async Task<IActionResult> RemoveParameterAssignment(Guid templateId, Guid parameterId)
	{
		var cmd = new RemovePreventiveScheduleParameterCommand
		{
			TemplateId = templateId,
			ParameterId = parameterId
		};

		ICommandResult result = await _mediator.Send(cmd);
		return DeleteResult(result);
	}
}
