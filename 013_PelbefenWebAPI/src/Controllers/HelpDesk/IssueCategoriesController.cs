/*
 * Serves issue category endpoints under api/HelpDesk/IssueCategories on the generic CRUD base,
 * adding a set of read-only lookups. None of them touches the database context directly. Each one
 * binds query-string values into its own MediatR query type, sends it through the mediator kept by
 * the base, and hands the outcome to GetResult. The Authorize attribute on the class applies to
 * every action added here.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

/// <summary>
/// Controller for managing <see cref="HelpDesk.IssueCategory"/> items.
/// </summary>
[Authorize]
[ApiController]
[Route("api/HelpDesk/IssueCategories")]
public class IssueCategoriesController : NewCRUDController<GetIssueCategoryListQuery, GetIssueCategoryQuery, CreateIssueCategoryCommand
    , UpdateIssueCategoryCommand, RemoveIssueCategoryCommand>
{
    /// <summary>
    /// Context, mediator and mapper go straight to the base; this class holds no state of its own.
    /// </summary>
    public IssueCategoriesController(DAOContext context, IMediator mediator, AutoMapper.IMapper mapper)
        : base(context, mediator, mapper)
    {
    }

    #region Overrides

    #region GET

    /// <summary>
    /// Gets all categories related to a parent category.
    /// </summary>
    [HttpGet("GetAllForParent")]
    public virtual async Task<IActionResult> GetAllForParent([FromQuery] GetIssueCategoryNodeListQuery command)
    {
        // The node-list query decides which categories count as children; this action only relays
        // its parameters and result.
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetAllForGrid")]
    public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetIssueCategoryInlineListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetIssueCategoryCodeByCategoryId")]
    public async Task<IActionResult> GetIssueCategoryCodeByCategoryId([FromQuery] GetIssueCategoryCodeByCategoryIdQuery q)
    {
        // From here on the lookups differ only in query type and route segment; every parameter
        // comes from the query string, never from the path or body.
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetIssueCategoryByExternalKey")]
    public async Task<IActionResult> GetIssueCategoryByExternalKey([FromQuery] GetIssueCategoryByExternalKeyQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetIssueCategoryIdBySystemCode")]
    public async Task<IActionResult> GetIssueCategoryIdBySystemCode([FromQuery] GetIssueCategoryIdBySystemCodeQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetIssueCategoryIdByFullPath")]
    public async Task<IActionResult> GetIssueCategoryIdByFullPath([FromQuery] GetIssueCategoryIdByFullPathQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetIssueCategory")]
    public async Task<IActionResult> GetIssueCategory([FromQuery] GetIssueCategoryQuery q)
    {
        // Although the base also serves single items, this action is reached by its own
        // GetIssueCategory segment and relays the same single-item query type.
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    /// <summary>
    /// Gets a list of all <see cref="GetIssueCategoryListForFilterSelectQuery"/> items that match the given query.
    /// </summary>
    [HttpGet("GetIssueCategoryListForFilterSelect")]
    public async Task<IActionResult> GetIssueCategory([FromQuery] GetIssueCategoryListForFilterSelectQuery q)
    {
        // This overload shares the method name GetIssueCategory with the action above; the two
        // differ by parameter type and route segment, so requests are told apart by path.
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
    #endregion

    #endregion
}
