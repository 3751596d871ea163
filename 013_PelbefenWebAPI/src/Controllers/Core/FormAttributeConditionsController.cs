using System;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

/// <summary>
///   Api Controller for FormAttributeConditions
/// </summary>
[Authorize]
[ApiController]
[Route("api/core/FormAttributeConditions")]
public class FormAttributeConditionsController : NewReadController<GetFormAttributeConditionListQuery, GetFormAttributeConditionQuery>
{
	/// <summary>
	/// The context, mediator and mapper go straight to the base controller, which also supplies the
	/// list and single-item read endpoints for the two query types named in its generic arguments.
	/// This class adds only the write endpoints.
	/// </summary>
	public FormAttributeConditionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper) { }

	/// <summary>
	///   Creates a new IssueCategoryCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssueCategoryCondition")]
	public virtual async Task<IActionResult> CreateIssueCategoryCondition([FromBody] CreateIssueCategoryFormAttributeConditionCommand command)
	{
		// MediatR chooses the handler by the command's runtime type, so each command class here
		// needs exactly one registered handler. If none is registered, Send throws instead of
		// returning a result. The same holds for every endpoint below.
		var result = await _mediator.Send(command);
		// Create endpoints hand their result to CreateResult and update endpoints to UpdateResult,
		// so each kind keeps one response shape. A new create endpoint should use CreateResult to
		// match the others.
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new IssueReporterOrganizationCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssueReporterOrganizationCondition")]
	public virtual async Task<IActionResult> CreateIssueReporterOrganizationCondition([FromBody] CreateIssueReporterOrganizationFormAttributeConditionCommand command)
	{
		// The body is bound with [FromBody], and [ApiController] rejects a body that cannot be
		// bound or fails model validation before this line runs. Send is then never reached.
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new DocumentTypeCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateDocumentTypeCondition")]
	public virtual async Task<IActionResult> CreateDocumentTypeCondition([FromBody] CreateDocumentTypeFormAttributeConditionCommand command)
	{
		// Each condition kind has its own command type and route, so adding a new criterion needs
		// a new command, a new handler and a new endpoint pair.
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new OrganizationTypeCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateOrganizationTypeCondition")]
	public virtual async Task<IActionResult> CreateOrganizationTypeCondition([FromBody] CreateOrganizationTypeFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new BooleanCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateBooleanCondition")]
	public virtual async Task<IActionResult> CreateBooleanCondition([FromBody] CreateBooleanFormAttributeConditionCommand command)
	{
		// Like every action here, this one is virtual, so a derived controller can replace one
		// endpoint while keeping the routes inherited from this class.
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new DictionaryCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateDictionaryCondition")]
	public virtual async Task<IActionResult> CreateDictionaryCondition([FromBody] CreateDictionaryFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new UserHasRoleCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateUserHasRoleCondition")]
	public virtual async Task<IActionResult> CreateUserHasRoleCondition([FromBody] CreateUserHasRoleFormAttributeConditionCommand command)
	{
		// The class-level [Authorize] applies to every action, so unauthenticated calls never
		// reach Send. Whether a signed-in user may change a given condition is left to the
		// handler.
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new UserFromConditionalGroupCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateUserFromConditionalGroupCondition")]
	public virtual async Task<IActionResult> CreateUserFromConditionalGroupCondition([FromBody] CreateUserFromConditionalGroupFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new CreateIssueStatusCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssueStatusCondition")]
	public virtual async Task<IActionResult> CreateIssueStatusCondition([FromBody] CreateIssueStatusFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new CreateIssueAssetCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssueAssetCondition")]
	public virtual async Task<IActionResult> CreateIssueAssetCondition([FromBody] CreateIssueAssetFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new CreateIssueConfigurationItemCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssueConfigurationItemCondition")]
	public virtual async Task<IActionResult> CreateIssueConfigurationItemCondition([FromBody] CreateIssueConfigurationItemFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new CreateIssuePriorityCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssuePriorityCondition")]
	public virtual async Task<IActionResult> CreateIssuePriorityCondition([FromBody] CreateIssuePriorityFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new CreateIssueImpactCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssueImpactCondition")]
	public virtual async Task<IActionResult> CreateIssueImpactCondition([FromBody] CreateIssueImpactFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new IssueCommunicationChannelCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssueCommunicationChannelCondition")]
	public virtual async Task<IActionResult> CreateIssueCommunicationChannelCondition([FromBody] CreateIssueCommunicationChannelFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new CreateIssueWorkLogTypeCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateIssueWorkLogTypeCondition")]
	public virtual async Task<IActionResult> CreateIssueWorkLogTypeCondition([FromBody] CreateIssueWorkLogTypeConditionCommand command)
	{
		// Unlike the other create commands, the work log type command name has no FormAttribute
		// part. The route still follows the shared naming pattern.
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Creates a new AssetStateCondition
	/// </summary>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPost("CreateAssetStateCondition")]
	public virtual async Task<IActionResult> CreateAssetStateCondition([FromBody] CreateAssetStateFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return CreateResult(result);
	}

	/// <summary>
	///   Updates an existing BooleanCondition
	/// </summary>
	/// <param name="id">The Id of the BooleanCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateBooleanCondition/{id}")]
	public virtual async Task<IActionResult> UpdateBooleanCondition(Guid id, [FromBody] UpdateBooleanFormAttributeConditionCommand command)
	{
		// Update endpoints send the body command unchanged to the mediator. The record that is
		// changed is the one the handler selects from that command.
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing DictionaryCondition
	/// </summary>
	/// <param name="id">The Id of the DictionaryCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateDictionaryCondition/{id}")]
	public virtual async Task<IActionResult> UpdateDictionaryCondition(Guid id, [FromBody] UpdateDictionaryFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing CategoryCondition
	/// </summary>
	/// <param name="id">The Id of the CategoryCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssueCategoryCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssueCategoryCondition(Guid id, [FromBody] UpdateIssueCategoryFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing IssueReporterOrganizationCondition
	/// </summary>
	/// <param name="id">The Id of the IssueReporterOrganizationCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssueReporterOrganizationCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssueReporterOrganizationCondition(Guid id, [FromBody] UpdateIssueReporterOrganizationFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing DocumentTypeCondition
	/// </summary>
	/// <param name="id">The Id of the DocumentTypeCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateDocumentTypeCondition/{id}")]
	public virtual async Task<IActionResult> UpdateDocumentTypeCondition(Guid id, [FromBody] UpdateDocumentTypeFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing OrganizationTypeCondition
	/// </summary>
	/// <param name="id">The Id of the OrganizationTypeCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateOrganizationTypeCondition/{id}")]
	public virtual async Task<IActionResult> UpdateOrganizationTypeCondition(Guid id, [FromBody] UpdateOrganizationTypeFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing UserHasRoleCondition
	/// </summary>
	/// <param name="id">The Id of the UserHasRoleCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateUserHasRoleCondition/{id}")]
	public virtual async Task<IActionResult> UpdateUserHasRoleCondition(Guid id, [FromBody] UpdateUserHasRoleFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing UserFromConditionalGroupCondition
	/// </summary>
	/// <param name="id">The Id of the UserFromConditionalGroupCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateUserFromConditionalGroupCondition/{id}")]
	public virtual async Task<IActionResult> UpdateUserFromConditionalGroupCondition(Guid id, [FromBody] UpdateUserFromConditionalGroupFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing IssueStatusCondition
	/// </summary>
	/// <param name="id">The Id of the IssueStatusCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssueStatusCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssueStatusCondition(Guid id, [FromBody] UpdateIssueStatusFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing IssueAssetCondition
	/// </summary>
	/// <param name="id">The Id of the IssueAssetCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssueAssetCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssueAssetCondition(Guid id, [FromBody] UpdateIssueAssetFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing IssueConfigurationItemCondition
	/// </summary>
	/// <param name="id">The Id of the IssueConfigurationItemCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssueConfigurationItemCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssueConfigurationItemCondition(Guid id, [FromBody] UpdateIssueConfigurationItemFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing IssuePriorityCondition
	/// </summary>
	/// <param name="id">The Id of the IssuePriorityCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssuePriorityCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssuePriorityCondition(Guid id, [FromBody] UpdateIssuePriorityFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing IssueImpactCondition
	/// </summary>
	/// <param name="id">The Id of the IssueImpactCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssueImpactCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssueImpactCondition(Guid id, [FromBody] UpdateIssueImpactFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing IssueCommunicationChannelCondition
	/// </summary>
	/// <param name="id">The Id of the IssueCommunicationChannelCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssueCommunicationChanneCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssueCommunicationChanneCondition(Guid id, [FromBody] UpdateIssueCommunicationChannelFormAttributeConditionCommand command)
	{
		// Clients call this path exactly as the route attribute spells it, so renaming the route
		// or the method changes the public endpoint.
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing IssueWorkLogTypeCondition
	/// </summary>
	/// <param name="id">The Id of the IssueWorkLogTypeCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateIssueWorkLogTypeCondition/{id}")]
	public virtual async Task<IActionResult> UpdateIssueWorkLogTypeCondition(Guid id, [FromBody] UpdateIssueWorkLogTypeConditionCommand command)
	{
		// As with its create counterpart, the work log type update command has no FormAttribute
		// part in its name.
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Updates an existing AssetStateCondition
	/// </summary>
	/// <param name="id">The Id of the AssetStateCondition that should be updated</param>
	/// <param name="command">Command containing all needed values</param>
	/// <returns>returns an object of ValidationMessages with info based on the result.</returns>
	[HttpPut("UpdateAssetStateCondition/{id}")]
	public virtual async Task<IActionResult> UpdateAssetStateCondition(Guid id, [FromBody] UpdateAssetStateFormAttributeConditionCommand command)
	{
		var result = await _mediator.Send(command);
		return UpdateResult(result);
	}

	/// <summary>
	///   Deletes an Object.
	/// </summary>
	/// <param name="id">The Id of the Object that should be deleted</param>
	/// <returns>status code based on the result.</returns>
	[HttpDelete("{id}")]
	public virtual async Task<IActionResult> Delete(Guid id)
	{
		// Delete is shared by every condition kind. The command carries only the route id, so one
		// endpoint removes any condition type without knowing which kind it is.
		var command = new RemoveFormAttributeConditionCommand { Id = id };
		var result = await _mediator.Send(command);
		// DeleteResult turns the removal result into the response status, in the same way
		// CreateResult and UpdateResult serve the other endpoints.
		return DeleteResult(result);
	}
}
