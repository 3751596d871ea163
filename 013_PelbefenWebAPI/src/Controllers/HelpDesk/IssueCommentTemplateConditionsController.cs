/*
 * Handles comment template conditions under api/helpdesk/IssueCommentTemplateConditions on a
 * read-only base, so every write is added here by hand. Conditions come in three kinds, by
 * category, by status and by user from a conditional group. Each kind has its own create and
 * update route and its own command type read from the JSON body. All writes go through the
 * inherited mediator and are shaped by the base's CreateResult, UpdateResult or DeleteResult,
 * while one delete route covers every kind. The lower-case prefix still matches mixed-case
 * requests, because ASP.NET Core route matching ignores case.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;
/// <summary>
/// Controller for managing <see cref="HelpDesk.IssueCommentTemplateCondition"/> items.
/// </summary>
[Authorize]
[ApiController]
[Route("api/helpdesk/IssueCommentTemplateConditions")]
public class IssueCommentTemplateConditionsController : NewReadController<GetIssueCommentTemplateConditionListQuery, GetIssueCommentTemplateConditionQuery>
{
    /// <summary>
    /// The base receives context, mediator and mapper; this class adds no fields.
    /// </summary>
    public IssueCommentTemplateConditionsController(DAOContext context, IMediator mediator, AutoMapper.IMapper mapper)
        : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Creates a new <see cref="CreateIssueCategoryCommentTemplateConditionCommand"/> item.
    /// </summary>
    [HttpPost("CreateIssueCategoryCondition")]
    public virtual async Task<IActionResult> CreateIssueCategoryCondition([FromBody] CreateIssueCategoryCommentTemplateConditionCommand command)
    {
        var result = await _mediator.Send(command);
        // Create actions answer through CreateResult rather than GetResult, so the base shapes
        // create responses apart from reads.
        return CreateResult(result);
    }

    /// <summary>
    /// Creates a new <see cref="CreateIssueStatusCommentTemplateConditionCommand"/> item.
    /// </summary>
    [HttpPost("CreateIssueStatusCondition")]
    public virtual async Task<IActionResult> CreateIssueStatusCondition([FromBody] CreateIssueStatusCommentTemplateConditionCommand command)
    {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    /// <summary>
    /// Creates a new <see cref="CreateUserFromConditionalGroupCommentTemplateConditionCommand"/> item.
    /// </summary>
    [HttpPost("CreateUserFromConditionalGroupCondition")]
    public virtual async Task<IActionResult> CreateUserFromConditionalGroupCondition([FromBody] CreateUserFromConditionalGroupCommentTemplateConditionCommand command)
    {
        // Each create route accepts only its own command type, so a body must match the kind named
        // in the path.
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    /// <summary>
    /// Updates an existing <see cref="UpdateIssueCategoryCommentTemplateConditionCommand"/> item and returns it.
    /// </summary>
    [HttpPut("UpdateIssueCategoryCondition/{id}")]
    public virtual async Task<IActionResult> UpdateIssueCategoryCondition(Guid id, [FromBody] UpdateIssueCategoryCommentTemplateConditionCommand command)
    {
        var result = await _mediator.Send(command);
        // Update actions answer through UpdateResult; the command type alone tells the handler
        // which condition kind to change.
        return UpdateResult(result);
    }

    /// <summary>
    /// Updates an existing <see cref="UpdateIssueStatusCommentTemplateConditionCommand"/> item.
    /// </summary>
    [HttpPut("UpdateIssueStatusCondition/{id}")]
    public virtual async Task<IActionResult> UpdateIssueStatusCondition(Guid id, [FromBody] UpdateIssueStatusCommentTemplateConditionCommand command)
    {
        var result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    /// <summary>
    /// Updates an existing <see cref="UpdateUserFromConditionalGroupCommentTemplateConditionCommand"/> item.
    /// </summary>
    [HttpPut("UpdateUserFromConditionalGroupCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromConditionalGroupCondition(Guid id, [FromBody] UpdateUserFromConditionalGroupCommentTemplateConditionCommand command)
    {
        var result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    /// <summary>
    /// Deletes a <see cref="RemoveIssueCommentTemplateConditionCommand"/> item.
    /// </summary>
    [HttpDelete("{id}")]
    public virtual async Task<IActionResult> Delete(Guid id)
    {
        // The remove command is built only from the route id, so no body is read and one route
        // serves conditions of all three kinds.
        var command = new RemoveIssueCommentTemplateConditionCommand { Id = id };
        var result = await _mediator.Send(command);
        return DeleteResult(result);
    }
}
