/*
 * Serves the management screens for physical inventory asset states by passing each request to the
 * asset state API client and mapping between its DTOs and PhysicalInventoryAssetStateVM through
 * AutoMapper. The read actions return the full list, either raw or shaped for a Kendo grid. The
 * GET Create and Edit actions return partial forms. Their POST counterparts check ModelState, call
 * the API, merge its errors into ModelState and check again, then answer with JSON holding either
 * a success marker or the form with its errors. Create, Edit and Remove require the physical
 * inventory full-access permission.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands;

namespace Pelbefen.Web.Console.Controllers;

public class PhysicalInventoryAssetStatesController : BaseHorizonController
{
    /// <summary>
    /// Used only by the two GET form actions, which build the translated Name editor from the
    /// user's available languages.
    /// </summary>
    private readonly TranslationService translationService;

    public PhysicalInventoryAssetStatesController(ApiContext apiContext,
        NotificationService notifficationService, IMapper mapper,
        TranslationService translationService)
        : base(apiContext, notifficationService, mapper)
    {
        this.translationService = translationService;
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var states =
            await apiContext.PhysicalInventoryAssetStateClient.GetAllAsync();

        var items = mapper.Map<List<PhysicalInventoryAssetStateVM>>(states);
        // Every state is fetched and mapped first, so the Kendo request's paging, sorting and
        // filtering run on the in-memory list; GetAllAsync takes no query arguments.
        return Json(items.ToList().ToDataSourceResult(request));
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<List<PhysicalInventoryAssetStateVM>> GetAll()
    {
        var items =
            await apiContext.PhysicalInventoryAssetStateClient.GetAllAsync();
        // Returns the same data as All without any Kendo shaping, for callers that need the plain
        // list.
        return mapper.Map<List<PhysicalInventoryAssetStateVM>>(items);
    }

    [AuthorizePolice(PermissionCode.FullAccessToPhysicalInventory)]
    public async Task<IActionResult> Create()
    {
        var localizationSettings = await translationService.GetLocalizationSettings();
        // Name starts as a translation editor built from the user's available languages, so the
        // form has it ready before anything is saved.
        var model = new PhysicalInventoryAssetStateVM
        {
            Name = new Models.Settings.Translation.TranslationInlineVM(localizationSettings.UserAvalaibleLanguages)
        };
        return PartialView(model);
    }

    [AuthorizePolice(PermissionCode.FullAccessToPhysicalInventory)]
    [HttpPost]
    public async Task<IActionResult> Create(PhysicalInventoryAssetStateVM model)
    {
        if (!ModelState.IsValid)
            return await JsonNotSucceedCreatePartial(model);

        try
        {
            var command = mapper.Map<CreatePhysicalInventoryAssetStateCommand>(model);
            var result =
                await apiContext.PhysicalInventoryAssetStateClient.CreateAsync(command);
            // Errors reported by the API are merged into ModelState here, which is why validity is
            // checked a second time right after.
            ApplyModelErrors(result);
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            // On an exception, the message becomes a form-level error, and the Create view is
            // rendered to HTML and returned inside ok=false JSON.
            var html = await this.RenderViewAsync(nameof(Create), model, true);
            return Json(new { ok = false, html });
        }

        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.FullAccessToPhysicalInventory)]
    public async Task<IActionResult> Edit(Guid id)
    {
        var localizationSettings = await translationService.GetLocalizationSettings();
        var entity =
            await apiContext.PhysicalInventoryAssetStateClient.GetAsync(id);

        var model = mapper.Map<PhysicalInventoryAssetStateVM>(entity);

        // An entity with no stored Name would otherwise reach the view with a null editor, so a
        // fresh one built from the available languages is supplied.
        if (model.Name == null)
            model.Name = new Models.Settings.Translation.TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);

        return PartialView(model);
    }

    [AuthorizePolice(PermissionCode.FullAccessToPhysicalInventory)]
    [HttpPost]
    public async Task<IActionResult> Edit(PhysicalInventoryAssetStateVM model)
    {
        if (!ModelState.IsValid)
            return await JsonNotSucceedEditPartial(model);

        try
        {
            var command = mapper.Map<UpdatePhysicalInventoryAssetStateCommand>(model);
            // model.Id.Value throws when the posted form has no Id; because this sits inside the
            // try, that ends up as a form error rather than an unhandled failure.
            var result =
                await apiContext.PhysicalInventoryAssetStateClient.UpdateAsync(command, model.Id.Value);

            ApplyModelErrors(result);
            if (!ModelState.IsValid) return await JsonNotSucceedEditPartial(model);
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedEditPartial(model);
        }

        return JsonSucced();
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public IActionResult GetPhysicalInventoryAssetStatesListView()
    {
        // Returns a fixed partial by relative path and loads no data.
        return PartialView("../Partial/CMDBConfiguration/PhysicalInventoryAssetStateWideBlocksListView");
    }

    [AuthorizePolice(PermissionCode.FullAccessToPhysicalInventory)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var res = await apiContext.PhysicalInventoryAssetStateClient.RemoveAsync(id);
        // Only 204 No Content counts as success; any other status from the API, even another 2xx,
        // is reported to the caller as 400.
        if (res != System.Net.HttpStatusCode.NoContent) return BadRequest();
        return NoContent();
    }
}
