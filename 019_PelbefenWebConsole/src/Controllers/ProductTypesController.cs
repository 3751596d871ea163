/*
 * Serves the product-type screens of a Kendo-based console: grid data, create and edit forms
 * rendered as partial views and posted back for a JSON reply, removal, and lookup of the form
 * definition linked to a product type. Reads and writes go through apiContext.ProductTypes. View
 * models are built with the user's available languages from translationService, so a product
 * type's name holds several translations. Create and Edit validate the model, send an
 * AutoMapper-built command, and then re-check ModelState. On success they send a notification that
 * uses the name in the user's culture.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Net.Http.Headers;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Web.DTO.Product.Queries;
using System.Net;
using PermissionCode = Pelbefen.Shared.PermissionCode;

namespace Pelbefen.Web.Console.Controllers;

[Authorize]
[AuthorizePolice(ModulePermission.AssetManagement)]
public class ProductTypesController(IStringLocalizer<ProductTypesController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, IHtmlLocalizer<SharedResource> _sharedLocalizer, ApiContext apiContext, TranslationService translationService, NotificationService notificationService, IMapper mapper) : FileUploadController(apiContext, notificationService, mapper)
{
    /// <summary>
    /// Primary-constructor parameters are kept in readonly fields, while apiContext and mapper are
    /// used directly as captured parameters.
    /// </summary>
    private readonly IStringLocalizer<ProductTypesController> _localizer = localizer;
    private readonly IStringLocalizer<SharedResource> sharedLocalizer = sharedLocalizer;
    private readonly TranslationService translationService = translationService;

    #region Grid

    public IActionResult Index()
    {
        return PartialView();
    }

    public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request)
    {
        // The whole incoming request is handed to the API client, not the bound DataSourceRequest.
        var response = await apiContext.ProductTypes.GetAllAsync(HttpContext.Request);

        var localizationSettings = await translationService.GetLocalizationSettings();

        // Each DTO is wrapped with the user's available languages, so grid rows can show the
        // multilingual values.
        var result = response.ToDataSourceResult(dto => new ProductTypeVM(dto, localizationSettings.UserAvalaibleLanguages));
        return Json(result);
    }

    #endregion Grid

    #region CRUD

    [AuthorizePolice(PermissionCode.FullAccessToProducts)]
    public async Task<IActionResult> Create()
    {
        var localizationSettings = await translationService.GetLocalizationSettings();

        // The empty form only receives the language list.
        return PartialView(new ProductTypeFormVM(localizationSettings.UserAvalaibleLanguages));
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.FullAccessToProducts)]
    public async Task<IActionResult> Create(ProductTypeFormVM model)
    {
        // Declared before the try so the id read inside it reaches the final JSON result.
        Guid? newProductTypeId = null;

        // Invalid input returns before any API call.
        if (!ModelState.IsValid)
            return await JsonNotSucceedCreatePartial(model);

        try
        {
            var response = await apiContext.ProductTypes.CreateAsync(mapper.Map<CreateProductTypeCommand>(model));
            // The response itself is not inspected; the ModelState check after it decides whether
            // the API rejected the command.
            ApplyModelErrors(response);

            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            // Content is read only after that check passes.
            newProductTypeId = response.Content.Id;
        }
        catch (Exception ex)
        {
            // An empty key makes this a model-level error that is not tied to a property, and it
            // shows the exception message.
            ModelState.AddModelError("", ex.Message);
            // Unlike the other failure paths, this one renders the Create view directly and wraps
            // the HTML as the message.
            var retVal = await this.RenderViewAsync("Create", model, true);
            return Json(new { succeed = false, message = retVal });
        }

        // The placeholder is filled by string replacement. For example, with the name translated
        // as "Sensor" the text is "Added new product type Sensor.".
        await Notify(_localizer["Added new product type {0}."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));
        return Json(new { succeed = true, newProductTypeId });
    }

    [AuthorizePolice(PermissionCode.FullAccessToProducts)]
    public async Task<IActionResult> Edit(Guid id)
    {
        // The existing product type is loaded so the form opens with its current values.
        var response = await apiContext.ProductTypes.GetAsync(id);

        var localizationSettings = await translationService.GetLocalizationSettings();

        return PartialView(new ProductTypeFormVM(response, localizationSettings.UserAvalaibleLanguages));
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.FullAccessToProducts)]
    public async Task<IActionResult> Edit(ProductTypeFormVM model)
    {
        if (!ModelState.IsValid)
            return await JsonNotSucceedEditPartial(model);

        try
        {
            // The id travels separately from the mapped command.
            var response = await apiContext.ProductTypes.UpdateAsync(mapper.Map<UpdateProductTypeCommand>(model), model.Id);
            ApplyModelErrors(response);
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            // Exceptions are shown through the same edit partial as validation failures.
            return await JsonNotSucceedEditPartial(model);
        }

        await Notify(_localizer["Updated product type {0}."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));
        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.FullAccessToProducts)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await apiContext.ProductTypes.RemoveAsync(id);
        // Only 204 counts as success; any other status, even another 2xx, becomes a bare 400.
        if (response != HttpStatusCode.NoContent)
            return BadRequest();
        return NoContent();
    }

    public async Task<IActionResult> GetFormId(Guid id)
    {
        //Load FormDef by ProductType_id
        var formDef = (await apiContext.FormDefinition.GetProductFormDefinition(new GetProductFormDefinitionListQuery { ProductTypeId = id }))?.Content?.FirstOrDefault();
        // 204 tells the caller that the product type has no form.
        if (formDef == null)
            return NoContent();

        return Json(new { id = formDef.Id });
    }

    #endregion CRUD
}
