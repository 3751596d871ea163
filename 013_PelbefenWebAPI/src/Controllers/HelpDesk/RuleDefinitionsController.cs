/*
 * Serves rule definitions over HTTP with the CRUD actions of NewCRUDController for the five rule
 * request types. It adds actions that assign, move and remove a rule's actions, run rules against
 * issues, assets and documents, schedule rules, and answer lookup queries. Every action but
 * InvokeRule forwards a MediatR request. InvokeRule loads the issue through the context's issue
 * repository and runs RulesInvoker with the injected service provider.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.HelpDesk.RuleActionRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;
using Pelbefen.Web.API.Controllers.Common;
using Microsoft.AspNetCore.Authorization;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using static Pelbefen.DataAccess.Core.Repositories.IssueDAORepository;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

[Authorize]
[ApiController]
[Route("api/HelpDesk/RuleDefinitions")]
public class RuleDefinitionsController : NewCRUDController<
	GetRuleDefinitionListQuery,
	GetRuleDefinitionQuery,
	CreateRuleDefinitionCommand,
	UpdateRuleDefinitionCommand,
	RemoveRuleDefinitionCommand>
{
	/// <summary>
	/// Taken from the context in the constructor and used only by InvokeRule to load the target
	/// issue.
	/// </summary>
	private readonly IssueDAORepository _issueRepository;
	private readonly IServiceProvider serviceProvider;

	public RuleDefinitionsController(
        DAOContext context, 
        IMediator mediator, 
        IMapper mapper,
        IServiceProvider serviceProvider) : base(context, mediator, mapper)
    {
        _issueRepository = context.IssueRepository;
		this.serviceProvider = serviceProvider;
    }

	[HttpPost("AssignActions")]
	public virtual async Task<IActionResult> AssignActions([FromBody] AssignActionsToRuleCommand command)
	{
		var r = await _mediator.Send(command);
		return CreateResult(r);
	}

	/// <summary>
	/// Although this is a POST, the command is bound from the query string, and the mediator's
	/// reply is written straight out with Json instead of a base result helper.
	/// </summary>
	[HttpPost("MoveAction")]
	public virtual async Task<IActionResult> MoveAction([FromQuery] MoveActionCommand command)
	{
		var r = await _mediator.Send(command);
		return Json(r);
	}

	[HttpDelete("RemoveActionAssignment")]
	public virtual async Task<IActionResult> RemoveActionAssignment(Guid ruleId, Guid actionId, Guid? conditionId)
	{
		var r = await _mediator.Send(new RemoveAssignmentActionToRuleCommand { RuleId = ruleId, ActionId = actionId, ParentConditionId = conditionId });
		return DeleteResult(r);
	}

	[HttpPost("InvokeRule")]
	public virtual async Task<IActionResult> InvokeRule(Guid ruleId, Guid issueId)
	{
		// Takes the first item of the repository result's Data, so an unknown id gives null and a
		// 404. A closed or confirmed issue gets 409 Conflict and no rule runs.
		var issue = (await _issueRepository.GetAsync(issueId)).Data.FirstOrDefault();
		if (issue == null)
		{
			return NotFound();
		}
		if (issue.IsClosedOrConfirmed())
		{
			return Conflict();
		}
		// The invoker is built per call with the click event type and the given ruleId, and Ok is
		// returned once Invoke completes.
		var invoker = new RulesInvoker(EventType.IssueActionOnClick, issue, this._context, this.serviceProvider, ruleId);
		await invoker.Invoke();
		return Ok();
	}

	[HttpPost("InvokeAssetRule")]
	public virtual async Task<IActionResult> InvokeAssetRule(Guid ruleId, Guid assetId)
	{
		var r = await _mediator.Send(new InvokeAssetRuleCommand { AssetId = assetId, RuleId = ruleId });
		return GetResult(r);
	}

	[HttpPost("InvokeDocumentRule")]
	public virtual async Task<IActionResult> InvokeDocumentRule([FromBody] InvokeDocumentRuleCommand command)
	{
		var r = await _mediator.Send(command);
		return GetResult(r);
	}

	[HttpPost("ScheduleRule")]
	public virtual async Task<IActionResult> ScheduleRule(ScheduleRuleCommand command)
	{
		var r = await this._mediator.Send(command);
		return Json(r);
	}

	[HttpGet("GetExistingRuleNameForAction")]
	public async Task<ActionResult<string>> GetExternalKey([FromQuery] GetExistingRuleNameForActionQuery q)
	{
		return await _mediator.Send(q);
	}

	/// <summary>
	/// This action shares its method name with the one above, and the routes tell them apart. This
	/// one wraps the result with GetResult, while the one above returns the mediator's string as
	/// is.
	/// </summary>
	[HttpGet("AllForList")]
	public async Task<IActionResult> GetExternalKey([FromQuery] GetRuleDefinitionListInlineListQuery q)
	{
		var r = await _mediator.Send(q);
		return GetResult(r);
	}
}
