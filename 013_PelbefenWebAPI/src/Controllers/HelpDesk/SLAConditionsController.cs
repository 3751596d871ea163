/*
 * Exposes HTTP endpoints for creating, updating and deleting SLA conditions of many kinds, each
 * handled by its own command type. Every action passes its command to MediatR's `_mediator.Send`,
 * so the condition logic lives in the handlers. The handler's result is wrapped by the base class
 * helpers `CreateResult`, `UpdateResult` or `DeleteResult`. The base controller is given the list
 * and single-item SLA condition query types, along with the database context, mediator and mapper
 * from dependency injection.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Queries;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using System;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
	/// <summary>
	/// Applied at class level, so every action below requires a caller that passes the default
	/// authorization policy. `[ApiController]` makes the framework answer 400 before an action runs
	/// when a body or route value cannot be bound.
	/// </summary>
	[Authorize]
	[ApiController]
	[Route("api/HelpDesk/SLAConditions")]
	public class SLAConditionsController : NewReadController<GetSLAConditionListQuery, GetSLAConditionQuery>
	{
		/// <summary>
		/// Takes the three dependencies only to hand them to the base constructor; the actions here
		/// use only the inherited `_mediator`.
		/// </summary>
		public SLAConditionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
		{
		}

		#region Create
		/// <summary>
		/// All create actions share the name `Create` and differ only in command type, so attribute
		/// routing tells them apart by the route template alone. A new condition kind needs both
		/// its own command type and its own template, or requests become ambiguous.
		/// </summary>
		[HttpPost("CreateIssueCategorySLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueCategorySLAConditionCommand command)
		{
			// Awaits the handler's result and lets the inherited `CreateResult` turn it into the
			// HTTP response, so every create action follows the same response convention.
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssuePrioritySLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssuePrioritySLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueStatusSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueStatusSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueServiceCompanySLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueServiceCompanySLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueReporterOrganizationSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterOrganizationSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		/// <summary>
		/// The Bit, Numeric and Dictionary reporter-organization variants each have a separate
		/// command type and therefore a separate endpoint, though they all go to the same mediator.
		/// </summary>
		[HttpPost("CreateIssueReporterOrganizationBitSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterOrganizationBitSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueReporterOrganizationNumericSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterOrganizationNumericSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueReporterOrganizationDictionarySLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterOrganizationDictionarySLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueTypeSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueTypeSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateCommunicationChannelSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateCommunicationChannelSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueLastCommentSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCommentSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueBitAttributeSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueBitAttributeSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueDictionarySLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueDictionarySLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		/// <summary>
		/// The route is matched literally as `CreateIssueDateDifferenceRuleCondition`, so callers
		/// must use that exact segment even though the command type is named
		/// `...SLAConditionCommand`.
		/// </summary>
		[HttpPost("CreateIssueDateDifferenceRuleCondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueDateDifferenceSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		/// <summary>
		/// This template and the next two end in `ConditionCommand` rather than `SLACondition`, and
		/// clients must send those exact strings.
		/// </summary>
		[HttpPost("CreateIssueCostCenterConditionCommand")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueCostCenterSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueLastCommentIsInternalEntryConditionCommand")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCommentIsInternalEntrySLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueReporterParamsConditionCommand")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterParamsSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueWorkflowStageSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueWorkflowStageSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		/// <summary>
		/// The asset, related-CIs and assignee-group conditions follow the same pattern: the JSON
		/// body is bound to the command type and passed on unchanged.
		/// </summary>
		[HttpPost("CreateIssueAssetSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueAssetSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueRelatedCIsSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueRelatedCIsSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPost("CreateIssueAssigneeGroupSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] CreateIssueAssigneeGroupSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		#endregion

		#region Update

		/// <summary>
		/// Update actions take an `id` route segment plus a command body. The `id` must parse as a
		/// `Guid`, or the framework returns 400 before the action runs.
		/// </summary>
		[HttpPut("UpdateIssueCategorySLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueCategorySLAConditionCommand command)
		{
			// Only the command bound from the body is sent to the mediator. Whatever identifier
			// the handler acts on comes from that body object.
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssuePrioritySLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssuePrioritySLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueStatusSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueStatusSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueServiceCompanySLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueServiceCompanySLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueReporterOrganizationSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueReporterOrganizationSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueReporterOrganizationBitSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueReporterOrganizationBitSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		/// <summary>
		/// This action and the next are reached by POST without an `{id}` segment. They are
		/// declared as `Create` overloads and shaped with `CreateResult`, so clients must send POST
		/// to these paths, not PUT.
		/// </summary>
		[HttpPost("UpdateIssueReporterOrganizationNumericSLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] UpdateIssueReporterOrganizationNumericSLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		/// <summary>
		/// Like the Numeric variant above, this uses a POST route without an `id`. The result goes
		/// through `CreateResult` rather than `UpdateResult`.
		/// </summary>
		[HttpPost("UpdateIssueReporterOrganizationDictionarySLACondition")]
		public virtual async Task<IActionResult> Create([FromBody] UpdateIssueReporterOrganizationDictionarySLAConditionCommand command)
		{
			return CreateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueTypeSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueTypeSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateCommunicationChannelSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateCommunicationChannelSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueLastCommentSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCommentSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueBitAttributeSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueBitAttributeSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueDictionarySLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueDictionarySLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueDateDifferenceSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueDateDifferenceSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueCostCenterSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueCostCenterSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueLastCommentIsInternalEntrySLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCommentIsInternalEntrySLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		/// <summary>
		/// The update template ends in `ConditionCommand/{id}`, the same spelling as its create
		/// counterpart, and callers must match it exactly.
		/// </summary>
		[HttpPut("UpdateIssueReporterParamsConditionCommand/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueReporterParamsSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueWorkflowStageSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueWorkflowStageSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueAssetSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAssetSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		[HttpPut("UpdateIssueRelatedCIsSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueRelatedCIsSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		/// <summary>
		/// The last update action follows the same PUT pattern as the others: route id plus body,
		/// with the result passed through `UpdateResult`.
		/// </summary>
		[HttpPut("UpdateIssueAssigneeGroupSLACondition/{id}")]
		public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAssigneeGroupSLAConditionCommand command)
		{
			return UpdateResult(await _mediator.Send(command));
		}

		#endregion

		#region Delete

		/// <summary>
		/// One delete endpoint serves every condition kind, reached at
		/// `api/HelpDesk/SLAConditions/{id}`. For example, a DELETE to
		/// `.../SLAConditions/3f2504e0-4f89-11d3-9a0c-0305e82c3301` binds that `Guid` as `id`.
		/// </summary>
		[HttpDelete("{id}")]
		public virtual async Task<IActionResult> Delete(Guid id)
		{
			// Unlike create and update, the command is built here from the route value alone, so a
			// delete request needs no body.
			var command = new RemoveSLAConditionCommand
			{
				Id = id
			};
			// The handler's result goes through the inherited `DeleteResult`, so delete responses
			// follow the base controller's shared convention.
			return DeleteResult(await _mediator.Send(command));
		}

		#endregion
	}
}
