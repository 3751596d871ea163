/*
 * Exposes HTTP endpoints under api/HelpDesk/Workflows for editing helpdesk workflow graphs and
 * reading their runtime data, on top of the standard workflow CRUD inherited from
 * NewCRUDController. Every action hands a request object to MediatR through the inherited
 * _mediator, so the controller holds no state of its own, and validation and persistence happen in
 * the handlers. Responses are built by inherited helpers (CreateResult, UpdateResult,
 * DeleteResult, GetResult), except in two actions that return the value directly. Condition, node
 * and connection writes come in families of one action per message type, told apart only by route.
 * The URL a client calls therefore decides which command type the JSON body is read into.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Hubs;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Queries;
using System;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
	/// <summary>
	/// [ApiController] makes ASP.NET Core answer with 400 before an action runs when model binding
	/// or validation fails, and it infers [FromQuery] for simple parameters such as from and to in
	/// RemoveNodeConnection. The [controller] token becomes Workflows, so every template below is
	/// relative to api/HelpDesk/Workflows. For example, UpdateNodePositions is POST
	/// api/HelpDesk/Workflows/UpdateNodePositions.
	/// </summary>
	[ApiController]
	[Route("api/HelpDesk/[controller]")]
	public class WorkflowsController : NewCRUDController<GetWorkflowListQuery, GetWorkflowQuery, CreateWorkflowCommand, UpdateWorkflowCommand, DeleteWorkflowCommand>
	{
		/// <summary>
		/// Forwards the database context, mediator and mapper to the base class and adds nothing,
		/// so the actions below reach the mediator only through the inherited _mediator member.
		/// </summary>
		public WorkflowsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
		{ }

		/// <summary>
		/// The body is bound to UpdateNodePositionsCommand and passed to its handler unchanged. Any
		/// check on which nodes exist, or which nodes may be changed, happens in the handler, not
		/// here.
		/// </summary>
		[HttpPost("UpdateNodePositions")]
		public async Task<IActionResult> UpdateNodePositions([FromBody] UpdateNodePositionsCommand command)
		{
			// _mediator.Send dispatches on the command's runtime type to its registered handler.
			// If no handler is registered, MediatR throws, and nothing in this action catches the
			// exception.
			var res = await _mediator.Send(command);
			// CreateResult is the inherited helper that turns the handler's return value into the
			// HTTP response, so the status code and body shape are decided there, not in this
			// class.
			return CreateResult(res);
		}

		/// <summary>
		/// First of the CreateCondition overloads. C# accepts the shared name because each
		/// parameter type differs. Attribute routing selects the action by template alone, so the
		/// client must post to the route whose name matches the body's condition kind. The JSON is
		/// then read into that command type, and nothing here checks that the body fits the URL.
		/// </summary>
		[HttpPost("CreateIssueCategoryCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueCategoryWorkflowConditionCommand command)
		{
			// The command is sent exactly as bound. The controller adds no ids, user data or
			// defaults, so every value the handler needs must be in the JSON body.
			var res = await _mediator.Send(command);
			// Every Create*Condition action reports through CreateResult, so a change to that
			// helper in the base class changes all of these endpoints at once.
			return CreateResult(res);
		}

		[HttpPost("CreateIssueImpactCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueImpactWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssuePriorityCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssuePriorityWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueStatusCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueStatusWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		/// <summary>
		/// Each of the following Create*Condition actions differs only in route and body type. A
		/// new condition kind therefore needs its own command type, a handler for it, and one more
		/// overload with a route no other action uses.
		/// </summary>
		[HttpPost("CreateIssueStatusOfRelatedIssuesCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueStatusOfRelatedIssuesWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueStatusLastChangedDateDifferenceCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueTextFieldCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueTextFieldWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueUrgencyCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueUrgencyWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueRelatedPersonCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueRelatedPersonWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueReporterOrganizationCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueReporterOrganizationWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueReporterParamsCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueReporterParamsWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueAuthorParamsCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueAuthorParamsWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueSLARemainingTimeCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueSLARemainingTimeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}


		[HttpPost("CreateIssueServiceCompanyCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueServiceCompanyWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueTypeCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueTypeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateCommunicationChannelCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateCommunicationChannelWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueMailBoxConfigurationCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueMailBoxConfigurationWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueLastCommentCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueLastCommentWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueDictionaryCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueDictionaryWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueRelationDictionaryCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueRelationDictionaryWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueBitAttributeCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueBitAttributeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueDateDifferenceCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueDateDifferenceWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueAssigneeGroupCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueAssigneeGroupWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueCreateTypeCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueCreateTypeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueCostCenterCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueCostCenterWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueAssigneeIsLoggedUserCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueAssigneeIsLoggedUserWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}
        
        [HttpPost("CreateIssueLastCommentIsInternalEntryCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueLastCommentIsInternalEntryWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueAssetTypeCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueAssetTypeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		
		[HttpPost("CreateIssueCITypeCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueCITypeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}
		
		[HttpPost("CreateIssueAssetCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueAssetWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

        [HttpPost("CreateIssueRelatedCIsCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueRelatedCIsWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

        [HttpPost("CreateIssueNumericAttributeCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueNumericAttributeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateExistsDocumentToPersonRelationCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateExistsDocumentToPersonRelationWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

        [HttpPost("CreateIssueHasRelatedIssueCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueHasRelatedIssueWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

        /// <summary>
        /// Several routes from here on end in WorkflowCondition rather than Condition, so clients
        /// must copy each template exactly. The C# name CreateCondition plays no part in the URL.
        /// </summary>
        [HttpPost("CreateJiraIssuePriorityWorkflowCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateJiraIssuePriorityWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateJiraIssueStatusWorkflowCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateJiraIssueStatusWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateJiraIssueProjectCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateJiraIssueProjectWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateUserGroupExistsWithMembersWorkflowCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateUserGroupExistsWithMembersWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueCreatedDateWorkflowCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueCreatedDateWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssuePersonHasAnySubordinatesWorkflowCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssuePersonHasAnySubordinatesWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueAttributeValueExistsInContextWorkflowCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueAttributeValueExistsInContextWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueHttpRequestHistoryStatusCodeWorkflowCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateIssueAllTaskTemplatesDoneWorkflowCondition")]
		public async Task<IActionResult> CreateCondition([FromBody] CreateIssueAllTaskTemplatesDoneWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

        /// <summary>
        /// First of the UpdateCondition overloads. Each Update route mirrors its Create route, with
        /// Update in place of Create plus an {id} segment. The segment has no route constraint, so
        /// any text matches it, but a value that does not parse as a Guid fails model binding, and
        /// [ApiController] returns 400 before the handler runs.
        /// </summary>
        [HttpPut("UpdateIssueCategoryCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueCategoryWorkflowConditionCommand command)
		{
			// Updates go through the same Send call as creates. MediatR picks the handler by the
			// runtime command type, so each Update*WorkflowConditionCommand needs its own
			// registered handler.
			var res = await _mediator.Send(command);
			// UpdateResult is the inherited helper for change responses. Whatever status it
			// chooses applies to every action that calls it.
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueImpactCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueImpactWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssuePriorityCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssuePriorityWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueStatusCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueStatusWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}
        
        [HttpPut("UpdateIssueStatusOfRelatedIssuesCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueStatusOfRelatedIssuesWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueStatusLastChangedDateDifferenceCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueTextFieldCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueTextFieldWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueUrgencyCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueUrgencyWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueRelatedPersonCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueRelatedPersonWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueReporterOrganizationCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueReporterOrganizationWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueReporterParamsCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueReporterParamsWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueAuthorParamsCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueAuthorParamsWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		/// <summary>
		/// This action and the next are bound to POST and declare only the body parameter. The
		/// template still contains {id}, so a request must include a segment there for the route to
		/// match at all.
		/// </summary>
		[HttpPost("UpdateIssueSLARemainingTimeCondition/{id}")]
		public async Task<IActionResult> UpdateCondition([FromBody] UpdateIssueSLARemainingTimeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("UpdateIssueServiceCompanyCondition/{id}")]
		public async Task<IActionResult> UpdateCondition([FromBody] UpdateIssueServiceCompanyWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		/// <summary>
		/// The remaining condition updates return to PUT with a Guid id bound from the route, like
		/// the earlier ones.
		/// </summary>
		[HttpPut("UpdateIssueTypeCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueTypeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateCommunicationChannelCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateCommunicationChannelWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueMailBoxConfigurationCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueMailBoxConfigurationWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueLastCommentCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueLastCommentWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueDictionaryCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueDictionaryWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueRelationDictionaryCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueRelationDictionaryWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueBitAttributeCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueBitAttributeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueDateDifferenceCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueDateDifferenceWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueAssigneeGroupCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueAssigneeGroupWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueCreateTypeCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueCreateTypeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueCostCenterCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueCostCenterWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueAssigneeIsLoggedUserCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueAssigneeIsLoggedUserWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueLastCommentIsInternalEntryCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueLastCommentIsInternalEntryWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueAssetTypeCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueAssetTypeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueCITypeCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueCITypeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueAssetCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueAssetWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateIssueRelatedCIsCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueRelatedCIsWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueNumericAttributeCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueNumericAttributeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateExistsDocumentToPersonRelationCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateExistsDocumentToPersonRelationWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

        [HttpPut("UpdateIssueHasRelatedIssueCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueHasRelatedIssueWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateJiraIssuePriorityWorkflowCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateJiraIssuePriorityWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateJiraIssueStatusWorkflowCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateJiraIssueStatusWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return UpdateResult(res);
		}

		[HttpPut("UpdateJiraIssueProjectCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateJiraIssueProjectWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPut("UpdateUserGroupExistsWithMembersWorkflowCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateUserGroupExistsWithMembersWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPut("UpdateIssueCreatedDateWorkflowCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueCreatedDateWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPut("UpdateIssuePersonHasAnySubordinatesWorkflowCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssuePersonHasAnySubordinatesWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPut("UpdateIssueAttributeValueExistsInContextWorkflowCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueAttributeValueExistsInContextWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPut("UpdateIssueHttpRequestHistoryStatusCodeWorkflowCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPut("UpdateIssueAllTaskTemplatesDoneWorkflowCondition/{id}")]
		public async Task<IActionResult> UpdateCondition(Guid id, [FromBody] UpdateIssueAllTaskTemplatesDoneWorkflowConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		/// <summary>
		/// Removal needs only the id, so no body is read, and the command is built here from the
		/// route value. One RemoveWorkflowConditionCommand serves every condition kind, because the
		/// only thing passed to the handler is the id.
		/// </summary>
		[HttpDelete("RemoveCondition/{id}")]
		public async Task<IActionResult> RemoveCondition(Guid id)
		{
			var command = new RemoveWorkflowConditionCommand { Id = id };
			var res = await _mediator.Send(command);
			return DeleteResult(res);
		}

		/// <summary>
		/// The read-only lookups that follow bind their query object from the query string. URL
		/// parameter names must match the query type's property names, and the object is sent to
		/// the handler unchanged.
		/// </summary>
		[HttpGet("GetAllStages")]
		public async Task<IActionResult> GetAllStages([FromQuery] GetWorkflowStageListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		[HttpGet("GetAllStageActions")]
		public async Task<IActionResult> GetAllStageActions([FromQuery] GetWorkflowStageActionListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		[HttpGet("GetAllNotAutomaticStageActions")]
		public async Task<IActionResult> GetAllNotAutomaticStageActions([FromQuery] GetNotAutomaticWorkflowStageActionListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		[HttpGet("GetAllStageActionsWidgetData")]
		public async Task<IActionResult> GetAllStageActionsWidgetData([FromQuery] GetIssueWorkflowStageActionWidgetDataListQuery q)
		{
			var res = await _mediator.Send(q);
			return GetResult(res);
		}

		/// <summary>
		/// The method name differs from the route text. Clients call
		/// GetAllToBeProcessedStageActionsMenuItemData, and renaming the method would not change
		/// the URL.
		/// </summary>
		[HttpGet("GetAllToBeProcessedStageActionsMenuItemData")]
		public async Task<IActionResult> GetAllIssueStageActionsToBeProcessed([FromQuery] GetIssueWorkflowStageActionToBeProceededMenuItemListQuery q)
		{
			var res = await _mediator.Send(q);
			return GetResult(res);
		}

		/// <summary>
		/// GetAllApprovals, GetAllApprovalsForWidget and GetAllApprovalsForGrid each bind their own
		/// query type and go to their own handler. Changing one of these listings does not affect
		/// the others.
		/// </summary>
		[HttpGet("GetAllApprovals")]
		public async Task<IActionResult> GetAllApprovals([FromQuery] GetIssueApprovalListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		[HttpGet("GetAllApprovalsForWidget")]
		public async Task<IActionResult> GetAllApprovalsForWidget([FromQuery] GetIssueApprovalWidgetListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		[HttpGet("GetAllConditions")]
		public async Task<IActionResult> GetAllConditions([FromQuery] GetWorkflowConditionListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		[HttpGet("GetAllForms")]
		public async Task<IActionResult> GetAllForms([FromQuery] GetIssueWorkflowFormListQuery q)
		{
			var res = await _mediator.Send(q);
			return GetResult(res);
		}

		/// <summary>
		/// The assignment runs after binding, so the id from the path overwrites any Id taken from
		/// the query string. For GetCondition/A?Id=B the handler sees A.
		/// </summary>
		[HttpGet("GetCondition/{id}")]
		public async Task<IActionResult> GetCondition(Guid id, [FromQuery] GetWorkflowConditionQuery command)
		{
			command.Id = id;
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		/// <summary>
		/// Same override as GetCondition: the path id replaces any Id supplied in the query string.
		/// </summary>
		[HttpGet("GetForm/{id}")]
		public async Task<IActionResult> GetForm(Guid id, [FromQuery] GetWorkflowFormQuery command)
		{
			command.Id = id;
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		[HttpGet("GetAllNodes")]
		public async Task<IActionResult> GetAllNodes([FromQuery] GetWorkflowNodeListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		[HttpGet("GetAllConnections")]
		public async Task<IActionResult> GetAllConnections([FromQuery] GetWorkflowConnectionListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		/// <summary>
		/// Unlike GetCondition, this action has no id in its route. Whatever identifies the node
		/// must come from the query string, bound into GetWorkflowNodeQuery.
		/// </summary>
		[HttpGet("GetNode")]
		public async Task<IActionResult> GetNode([FromQuery] GetWorkflowNodeQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		/// <summary>
		/// Reject serves POST InvokeAction; the method name plays no part in routing. It is
		/// virtual, so a derived controller can replace what it does.
		/// </summary>
		[HttpPost("InvokeAction")]
		public virtual async Task<IActionResult> Reject([FromBody] InvokeWorkflowActionCommand command)
		{
			var res = await _mediator.Send(command);
			// The outcome is reported through UpdateResult, the same helper the PUT
			// Update*Condition actions use.
			return UpdateResult(res);
		}

		/// <summary>
		/// CreateNode overloads work like CreateCondition: one per node kind, selected by route,
		/// with the body bound to that kind's command.
		/// </summary>
		[HttpPost("CreateWorkflowNodeStage")]
		public async Task<IActionResult> CreateNode([FromBody] CreateWorkflowNodeStageCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateWorkflowNodeStageAction")]
		public async Task<IActionResult> CreateNode([FromBody] CreateWorkflowNodeStageActionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateWorkflowNodeRuleAction")]
		public async Task<IActionResult> CreateNode([FromBody] CreateWorkflowNodeRuleActionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateWorkflowNodeCondition")]
		public async Task<IActionResult> CreateNode([FromBody] CreateWorkflowNodeConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateWorkflowNodeApproval")]
		public async Task<IActionResult> CreateNode([FromBody] CreateWorkflowNodeApprovalCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("CreateWorkflowNodeForm")]
		public async Task<IActionResult> CreateNode([FromBody] CreateWorkflowNodeFormCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		/// <summary>
		/// The UpdateNode overloads are POST routes with no id in the URL. The body is the only
		/// input, so it alone identifies the node being changed, and the result goes through
		/// CreateResult.
		/// </summary>
		[HttpPost("UpdateWorkflowNodeStage")]
		public async Task<IActionResult> UpdateNode([FromBody] UpdateWorkflowNodeStageCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("UpdateWorkflowNodeStageAction")]
		public async Task<IActionResult> UpdateNode([FromBody] UpdateWorkflowNodeStageActionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("UpdateWorkflowNodeRuleAction")]
		public async Task<IActionResult> UpdateNode([FromBody] UpdateWorkflowNodeRuleActionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("UpdateWorkflowNodeCondition")]
		public async Task<IActionResult> UpdateNode([FromBody] UpdateWorkflowNodeConditionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("UpdateWorkflowNodeApproval")]
		public async Task<IActionResult> UpdateNode([FromBody] UpdateWorkflowNodeApprovalCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		[HttpPost("UpdateWorkflowNodeForm")]
		public async Task<IActionResult> UpdateNode([FromBody] UpdateWorkflowNodeFormCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		/// <summary>
		/// Node deletion mirrors RemoveCondition: the command is built from the route id, and no
		/// body is read. Whether connections attached to the node are also affected is decided by
		/// the DeleteWorkflowNodeCommand handler.
		/// </summary>
		[HttpDelete("RemoveNode/{id}")]
		public async Task<IActionResult> RemoveNode(Guid id)
		{
			var command = new DeleteWorkflowNodeCommand { Id = id };
			var res = await _mediator.Send(command);
			return DeleteResult(res);
		}

		/// <summary>
		/// The body is bound to CreateWorkflowConnectionCommand. The matching removal below
		/// addresses a connection by its two end ids, not by an id of its own.
		/// </summary>
		[HttpPost("CreateWorkflowNodeConnection")]
		public async Task<IActionResult> CreateNodeConnection([FromBody] CreateWorkflowConnectionCommand command)
		{
			var res = await _mediator.Send(command);
			return CreateResult(res);
		}

		/// <summary>
		/// from and to have no binding attribute, so [ApiController] reads them from the query
		/// string, as in DELETE RemoveNodeConnection?from=A&amp;to=B. A value that does not parse
		/// as a Guid fails binding and gets 400. The handler decides what happens when no
		/// connection matches the pair.
		/// </summary>
		[HttpDelete("RemoveNodeConnection")]
		public async Task<IActionResult> RemoveNodeConnection(Guid from, Guid to)
		{
            // from fills FromId and to fills ToId. The two are neither swapped nor sorted here, so
            // the client must pass them in the order the handler expects.
            var command = new DeleteWorkflowNodeConnectionCommand
            {
                FromId = from,
                ToId = to,
            };
            var res = await _mediator.Send(command);
			return DeleteResult(res);
		}

		[HttpGet("GetAllApprovalsForGrid")]
		public async Task<IActionResult> GetAllApprovalsForGrid([FromQuery] GetIssueApprovalForGridListQuery command)
		{
			var res = await _mediator.Send(command);
			return GetResult(res);
		}

		/// <summary>
		/// These id lookups relay the handler's answer through GetResult. A missing record is
		/// reported however that helper reports the handler's result.
		/// </summary>
		[HttpGet("GetFormIdByWorkflowFormId")]
		public async Task<IActionResult> GetFormIdByWorkflowFormId([FromQuery] GetFormIdByWorkflowFormIdQuery query)
		{
			var res = await _mediator.Send(query);
			return GetResult(res);
		}

		[HttpGet("GetWorkflowFormIdByIssueWorkflowFormId")]
		public async Task<IActionResult> GetWorkflowFormIdByIssueWorkflowFormId([FromQuery] GetWorkflowFormIdByIssueWorkflowFormIdQuery query)
		{
			var res = await _mediator.Send(query);
			return GetResult(res);
		}

		[HttpGet("GetIssueApprovalAcceptanceFormId")]
		public async Task<IActionResult> GetIssueApprovalAcceptanceFormId([FromQuery] GetIssueApprovalAcceptanceFormIdQuery query)
		{
			var res = await _mediator.Send(query);
			return GetResult(res);
		}

		[HttpGet("GetIssueApprovalRejectionFormId")]
		public async Task<IActionResult> GetIssueApprovalRejectionFormId([FromQuery] GetIssueApprovalRejectionFormIdQuery query)
		{
			var res = await _mediator.Send(query);
			return GetResult(res);
		}

		[HttpGet("GetWorkflowStageActionFormId")]
		public async Task<IActionResult> GetWorkflowStageActionFormId([FromQuery] GetWorkflowStageActionFormIdQuery query)
		{
			var res = await _mediator.Send(query);
			return GetResult(res);
		}

		[HttpGet("GetWorkflowStageActionIssueAction")]
		public async Task<IActionResult> GetWorkflowStageActionIssueAction([FromQuery] GetWorkflowStageActionIssueActionQuery query)
		{
			var res = await _mediator.Send(query);
			return GetResult(res);
		}

		/// <summary>
		/// [AllowAnonymous] lets this action run without an authenticated user even where
		/// authorization is otherwise required. The request may carry no signed-in identity, so
		/// everything the handler needs must be in the bound query.
		/// </summary>
		[AllowAnonymous]
		[HttpGet("GetIssueApprovalResultAnonymous")]
		public async Task<IActionResult> GetIssueApprovalResultAnonymous([FromQuery] GetIssueApprovalResultAnonymousQuery query)
		{
			var res = await _mediator.Send(query);
			return GetResult(res);
		}

		/// <summary>
		/// Returns the handler's value with status 200 instead of going through GetResult. The
		/// status is therefore 200 for every value the handler returns, and only an exception
		/// changes it.
		/// </summary>
		[HttpGet("IsIssueWorkflowStageActionAssignedToPerson")]
		public async Task<IActionResult> IsIssueWorkflowStageActionAssignedToPerson([FromQuery] IsIssueWorkflowStageActionAssignedToPersonQuery q)
		{
			var res = await _mediator.Send(q);
			return StatusCode((int)HttpStatusCode.OK, res);
		}

		/// <summary>
		/// Virtual like Reject, so a derived controller can replace it. The handler's result goes
		/// through GetResult like the other lookups.
		/// </summary>
		[HttpGet("GetApprovalProtocolList")]
		public virtual async Task<IActionResult> GetApprovalProtocolList([FromQuery] GetIssueApprovalProtocolListQuery q)
		{
			var model = await _mediator.Send(q);
			return GetResult(model);
		}

		/// <summary>
		/// GetExternalKey serves GetExistingWorkflowNameForAction; the route, not the method name,
		/// is what clients call. Returning the handler's value relies on the implicit conversion to
		/// ActionResult&lt;string&gt;, so the query's response type must be string or an
		/// ActionResult for this to compile. The value is returned without passing through any of
		/// the inherited *Result helpers.
		/// </summary>
		[HttpGet("GetExistingWorkflowNameForAction")]
		public async Task<ActionResult<string>> GetExternalKey([FromQuery] GetExistingWorkflowNameForActionQuery q)
		{
			var result = await _mediator.Send(q);
			return result;
		}
	}


}
