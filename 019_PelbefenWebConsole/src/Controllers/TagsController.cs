/*
 * Serves the tag management screens: a grid page, JSON data for the grid and for tag selects,
 * partial-view forms for creating and editing, and removal by id. Each action calls the tag client
 * on the ApiContext held by the base controller, and the mapper converts TagVM into the create and
 * update commands. Form posts answer with JSON carrying IsSuccess and, on failure, the form
 * re-rendered to HTML. Before saving, every '#' is removed from the title and the color "#FFFFFF"
 * is sent as null, while the Edit page turns a null color back into "#FFFFFF", so white and no
 * color are treated as one value.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Tag;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.Tags;
using Pelbefen.Web.DTO.Core.Tags.Commands;
using Pelbefen.Web.DTO.Core.Tags.Queries;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Controller for managing tags in the Pelbefen Web Console.
/// </summary>
[Authorize]
public class TagsController : BaseHorizonController
{
    private readonly TranslationService translationService;

    public TagsController(
        ApiContext apiContext,
        TranslationService translationService,
        NotificationService notifficationService,
        IMapper mapper
    ) : base(apiContext, notifficationService, mapper)
    {
        this.translationService = translationService;
    }

    /// <summary>
    /// Index page.
    /// </summary>
    [AuthorizePolice(Shared.PermissionCode.PossibilityToPreviewTagList)]
    public Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        // The base controller's GridResult handles grid rendering and the optional saved view
        // definition; this action only supplies the tag grid model.
        return GridResult(new TagGridVM(), viewDefinitionId);
    }

    /// <summary>
    /// Returns all tags as a grid data source result.
    /// </summary>
    [MarkedAsNotSecured(note: "This action is not secured.", riskLevel: SecurityRisk.Medium)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        // The current HTTP request is handed to the tag client, and the response is converted into
        // a grid data source result of TagVM.
        var response = await apiContext.Tag.GetAllAsync(Request);
        return Json(response.ToDataSourceResult<TagVM>());
    }

    /// <summary>
    /// Returns all tags as raw content.
    /// </summary>
    [MarkedAsNotSecured(note: "This action is not secured.", riskLevel: SecurityRisk.Medium)]
    public async Task<JsonResult> AllRaw()
    {
        var response = await apiContext.Tag.GetAllAsync(Request);
        // Makes the same call as All, but returns the response content as is, with no grid
        // envelope.
        return Json(response.Content);
    }

    /// <summary>
    /// Create page.
    /// </summary>
    [AuthorizePolice(Shared.PermissionCode.PossibilityToAddTag)]
    public async Task<IActionResult> Create()
    {
        // An empty TagVM gives the create form its blank starting values.
        return PartialView("Create", new TagVM());
    }

    /// <summary>
    /// Create new tag action.
    /// </summary>
    [HttpPost]
    [AuthorizePolice(Shared.PermissionCode.PossibilityToAddTag)]
    public async Task<ActionResult> Create(TagVM model)
    {
        if (!ModelState.IsValid)
        {
            // On a validation failure the form is rendered to an HTML string, so the client can
            // replace the form and show the errors.
            var html = await this.RenderViewAsync("Create", model, true);
            return Json(new { IsSuccess = false, html });
        }

        try
        {
            // Every '#' is stripped from the title, so "#urgent#" is saved as "urgent". White is
            // stored as no color: "#FFFFFF" becomes null, but the comparison is case-sensitive, so
            // "#ffffff" is kept.
            model.Title = model.Title.Replace("#", "");
            model.Color = model.Color == "#FFFFFF" ? null : model.Color;

            // Any exception from the mapping or the API call is handled by the catch below; on
            // success the id of the new tag is returned to the client.
            var response = await apiContext.Tag.CreateAsync(mapper.Map<CreateTagCommand>(model));
            return Json(new { IsSuccess = true, id = response.Content.Id });
        }
        catch (Exception ex)
        {
            // The empty key makes this a model-wide error that is not tied to any field. The form
            // is then re-rendered with the message.
            ModelState.AddModelError("", ex.Message);
            var html = await this.RenderViewAsync("Create", model, true);
            return Json(new { IsSuccess = false, html });
        }
    }

    /// <summary>
    /// Create new tag action for any tag select (advanced).
    /// </summary>
    [HttpPost]
    [AuthorizePolice(Shared.PermissionCode.PossibilityToAddTag)]
    public async Task<ActionResult> CreateAll(TagVM model)
    {
        // Unlike Create, an invalid model returns only IsSuccess false, with no rendered HTML.
        if (!ModelState.IsValid)
        {
            return Json(new { IsSuccess = false });
        }

        try
        {
            // Applies the same normalization as Create: '#' is removed from the title and white is
            // sent as null.
            model.Title = model.Title.Replace("#", "");
            model.Color = model.Color == "#FFFFFF" ? null : model.Color;

            var response = await apiContext.Tag.CreateAsync(mapper.Map<CreateTagCommand>(model));
            // The new id is copied onto the posted model, so the returned item carries it.
            model.Id = response.Content.Id;

            // The result is shaped as {"Data": [model]}, the envelope a Kendo data source reads,
            // so the single created tag arrives as a one-item list.
            return Json(new Dictionary<string, List<TagVM>>() { { "Data", new () { model } } });
        }
        catch (Exception ex)
        {
            // Errors come back as plain text in the error property, not as a re-rendered form.
            return Json(new { IsSuccess = false, error = ex.Message });
        }
    }

    /// <summary>
    /// Edit page.
    /// </summary>
    [AuthorizePolice(Shared.PermissionCode.PossibilityToEditTag)]
    public async Task<ActionResult> Edit(Guid id)
    {
        var model = mapper.Map<TagVM>(await apiContext.Tag.GetAsync(id));

        // A null color is shown as white so the color picker has a value; posting the form turns
        // white back into null.
        if (model.Color == null)
        {
            model.Color = "#FFFFFF";
        }

        return PartialView("Edit", model);
    }

    /// <summary>
    /// Edit tag action.
    /// </summary>
    [HttpPost]
    [AuthorizePolice(Shared.PermissionCode.PossibilityToEditTag)]
    public async Task<IActionResult> Edit(TagVM model)
    {
        if (!ModelState.IsValid)
        {
            var html = await this.RenderViewAsync("Edit", model, true);
            return Json(new { IsSuccess = false, html });
        }

        try
        {
            model.Title = model.Title.Replace("#", "");
            model.Color = model.Color == "#FFFFFF" ? null : model.Color;
            // Id is nullable on TagVM. A missing id makes .Value throw, and the catch reports that
            // as a form error, just like an API failure.
            await apiContext.Tag.UpdateAsync(mapper.Map<UpdateTagCommand>(model), model.Id.Value);
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            var html = await this.RenderViewAsync("Edit", model, true);
            return Json(new { IsSuccess = false, html });
        }

        return Json(new { IsSuccess = true });
    }

    /// <summary>
    /// Removes tag.
    /// </summary>
    [AuthorizePolice(Shared.PermissionCode.PossibilityToRemoveTag)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await apiContext.Tag.RemoveAsync(id);

        // Only 204 No Content counts as success. Otherwise the first message in the response
        // metadata is sent to the current user as a warning and a 400 is returned. This relies on
        // the failed response carrying at least one message.
        if (response.StatusCode != HttpStatusCode.NoContent)
        {
            await NotifyUser(User.GetId().ToString(), response.Metadata.Messages[0].Message, ResultMessageLevel.Warning);
            return BadRequest();
        }

        return NoContent();
    }
}
