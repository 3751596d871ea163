/*
 * Serves the absence-type screens of the console: a grid page, two JSON data sources, modal Create
 * and Edit forms, and a delete action, each gated by a permission attribute. Reads and writes go
 * through apiContext.PersonAbsenceTypes, and AutoMapper converts between view models and API
 * commands. The POST actions share one JSON reply contract: {result = true} on success, or {result
 * = false, html} carrying the re-rendered form and its errors so the client can show it again.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.PersonAbsenceType;
using Pelbefen.Web.Console.Services;
namespace Pelbefen.Web.Console.Controllers;

[Authorize]
public class PersonAbsenceTypesController : BaseHorizonController
{
    /// <summary>
    /// Supplies the user's available languages, which the Create and Edit forms need for their
    /// localized fields.
    /// </summary>
    private readonly TranslationService translationService;

    public PersonAbsenceTypesController(ApiContext apiContext, TranslationService translationService, NotificationService notifficationService, IMapper mapper)
        : base(apiContext, notifficationService, mapper)
    {
        this.translationService = translationService;
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewPersonAbsenceTypeList)]
    public Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        return GridResult(new PersonAbsenceTypeGridVM(), viewDefinitionId);
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewPersonAbsenceTypeList)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        // The API call receives the current HTTP Request, and its response is converted to a grid
        // result typed as PersonAbsenceTypeVM.
        var response = await apiContext.PersonAbsenceTypes.GetAllAsync(Request);
        return Json(response.ToDataSourceResult<PersonAbsenceTypeVM>());
    }


    [MarkedAsSecured("No sensitive data exposed")]
    public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
    {
        var response = await apiContext.PersonAbsenceTypes.GetAllForListAsync();

        // Here the whole list is mapped first and the bound Kendo request is then applied locally,
        // so sorting, filtering and paging of this list happen in the web app.
        var result = mapper.Map<List<PersonAbsenceTypeListVM>>(response);
        return Json(result.ToDataSourceResult(request));
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditPersonAbsenceType)]
    public async Task<IActionResult> Create()
    {
        var response = await translationService.GetLocalizationSettings();

        // Localization settings are loaded first because the form model is constructed from the
        // user's available languages.
        return PartialView("Create", new PersonAbsenceTypeVM(response.UserAvalaibleLanguages));
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditPersonAbsenceType)]
    public async Task<ActionResult> Create(PersonAbsenceTypeVM model)
    {
        if (!ModelState.IsValid)
        {
            // Invalid input never reaches the API: the form is re-rendered with its validation
            // messages and returned as HTML inside the JSON reply.
            var gridViewAsString = await this.RenderViewAsync("Create", model, true);
            return Json(new { result = false, html = gridViewAsString });
        }

        try
        {
            await apiContext.PersonAbsenceTypes.CreateAsync(mapper.Map<DTO.CMDB.PersonAbsenceType.Commands.CreatePersonAbsenceTypeCommand>(model));
        }
        catch (Exception e)
        {
            // Any API failure becomes a form-level error (empty key) carrying the exception
            // message, and the same failed-reply shape as validation is returned.
            ModelState.AddModelError("", e.Message);
            var gridViewAsString = await this.RenderViewAsync("Create", model, true);
            return Json(new { result = false, html = gridViewAsString });
        }

        return Json(new { result = true });
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditPersonAbsenceType)]
    public async Task<ActionResult> Edit(Guid id)
    {
        var localizationSettings = await translationService.GetLocalizationSettings();

        var response = mapper.Map<PersonAbsenceTypeVM>(await apiContext.PersonAbsenceTypes.GetAsync(id));


        // A type whose Name or Description came back null gets a fresh value built from the
        // language list, so the following calls and the view never see null.
        response.Name ??= new(localizationSettings.UserAvalaibleLanguages);
        response.Description ??= new(localizationSettings.UserAvalaibleLanguages);

        // This step runs for both new and existing values, so the view receives Name and
        // Description prepared against the same language list.
        response.Name.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
        response.Description.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
        return PartialView("Edit", response);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditPersonAbsenceType)]
    public async Task<IActionResult> Edit(PersonAbsenceTypeVM model)
    {
        if (!ModelState.IsValid)
        {
            var gridViewAsString = await this.RenderViewAsync("Edit", model, true);
            return Json(new { result = false, html = gridViewAsString });
        }

        try
        {
            // model.Id.Value is evaluated inside the try, so a form posted without an Id throws
            // there and is reported as a form error instead of escaping the action.
            await apiContext.PersonAbsenceTypes.UpdateAsync(mapper.Map<DTO.CMDB.PersonAbsenceType.Commands.UpdatePersonAbsenceTypeCommand>(model), model.Id.Value);
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            var gridViewAsString = await this.RenderViewAsync("Edit", model, true);
            return Json(new { result = false, html = gridViewAsString });
        }

        return Json(new { result = true });
    }

    [AuthorizePolice(PermissionCode.PossibilityToRemovePersonAbsenceType)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await apiContext.PersonAbsenceTypes.RemoveAsync(id);
        // Any status other than 204 counts as failure: the user is notified with the first message
        // from the response metadata and the client gets 400.
        if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
        {
            await NotifyUser(User.GetId().ToString(), response.Metadata.Messages[0].Message, ApiClient.Client.ResultMessageLevel.Error);
            return BadRequest();
        }

        return NoContent();
    }
}
