/*
 * Serves schedule definition endpoints under api/core/scheduleDefinitions. The generic base class
 * supplies the CRUD actions for the CMDB schedule definition types. Three extra actions send their
 * request objects through MediatR and turn the ICommandResult reply into an HTTP response.
 * Attaching a schedule to a CI answers through CreateResult. Listing the available schedules and
 * detaching a schedule answer through GetResult.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Identification;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.Core;


[Route("api/core/scheduleDefinitions")]
[ApiController]
[Authorize]
public class ScheduleDefinitionController : 
	NewCRUDController<
		Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries.GetScheduleDefinitionsListQuery, 
		Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries.GetScheduleDefinitionQuery,
		Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands.CreateScheduleDefinitionCommand, 
		Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands.UpdateScheduleDefinitionCommand, 
		Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands.DeleteScheduleDefinitionCommand
	>
{
	public ScheduleDefinitionController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
	{

	}

	/// <summary>
	/// The route name and the method name differ, and the action sends
	/// GetScheduleDefinitionsListQuery, the same type given as the list query type argument above,
	/// bound from the query string.
	/// </summary>
	[HttpGet("GetAllScheduleAvailableToCIs")]
	public virtual async Task<IActionResult> GetAllContractsBillingRateAvailableToOrganizations([FromQuery] GetScheduleDefinitionsListQuery q)
	{
		var commandResult = (ICommandResult)await _mediator.Send(q);
		return GetResult(commandResult);
	}

	/// <summary>
	/// The body binds to AssignScheduleCommand from the imported CMDB commands namespace, and the
	/// result goes through CreateResult.
	/// </summary>
	[HttpPost("AssignScheduleToCI")]
	public virtual async Task<IActionResult> AssignScheduleToCI([FromBody] AssignScheduleCommand command)
	{
		var commandResult = (ICommandResult)await _mediator.Send(command);
		return (this.CreateResult(commandResult));
	}

	/// <summary>
	/// The command type here comes from the Core namespace, not CMDB, and although the verb is POST
	/// the reply is shaped by GetResult.
	/// </summary>
	[HttpPost("DetachScheduleFromCI")]
	public virtual async Task<IActionResult> DetachScheduleFromCI([FromBody] Pelbefen.Web.DTO.Core.ScheduleDefinition.Commands.DetachScheduleDefinitionFromCICommand c)
	{
		var commandResult = (ICommandResult)await _mediator.Send(c);
		return GetResult(commandResult);
	}
}
