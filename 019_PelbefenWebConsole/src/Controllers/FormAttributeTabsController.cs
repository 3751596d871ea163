/*
 * Serves the partial views and JSON responses for creating, editing and removing form attribute
 * tabs. The GET actions build a FormAttributeTabVM whose localized label is tied to the user's
 * available languages. The POST actions validate the model, map it to an API command with
 * AutoMapper and send it. Errors from the API are folded into ModelState so that the same partial
 * can be rendered again.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.FormAttributeTab;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers;

public class FormAttributeTabsController : BaseHorizonController
{
    /// <summary>
    /// Read by both GET actions to get the language list that seeds the tab label.
    /// </summary>
    private TranslationService translationService;

    public FormAttributeTabsController(ApiContext apiContext, TranslationService translationService, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
    {
        this.translationService = translationService;
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Create(Guid? formId)
    {
        var localizationSettings = await translationService.GetLocalizationSettings();
        var model = new FormAttributeTabVM();
        // The ??= assigns only when the constructor left Label null, so an existing label is kept.
        model.Label ??= new(localizationSettings.UserAvalaibleLanguages);
        // A null formId is passed to the view unchanged.
        model.FormId = formId;
        return PartialView(model);
    }

    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Create(FormAttributeTabVM model)
    {
        if (ModelState.IsValid == false)
        {
            return await JsonNotSucceedCreatePartial(model);
        }

        try
        {
            ApiResponse<DTO.Core.FormAttribute.FormAttributeTabDto>? result = null;
            var command = mapper.Map<CreateFormAttributeTabCommand>(model);
            result = await apiContext.FormAttributeTabClient.CreateAsync(command);

            // Any status other than 201 goes to ApplyModelErrors, which copies errors from the
            // response into ModelState. The form is returned again only if that leaves ModelState
            // invalid.
            if (result.StatusCode != HttpStatusCode.Created)
            {
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
        }
        catch (Exception ex)
        {
            // The empty key attaches the exception message to the whole model rather than to one
            // field.
            this.ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedCreatePartial(model);
        }

        return JsonSucced();
    }


    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Edit(Guid id)
    {
        var localizationSettings = await translationService.GetLocalizationSettings();
        var client = apiContext.FormAttributeTabClient;
        // AddWith is called on the client before GetAsync so that the fetch includes the label's
        // entries, which the VM needs to show the existing translations.
        client.AddWith("Label.Entries");
        var dto = await client.GetAsync(id);
        var model = new FormAttributeTabVM(dto, localizationSettings.UserAvalaibleLanguages);
        return PartialView(model);
    }

    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Edit(FormAttributeTabVM model)
    {

        if (ModelState.IsValid == false)
        {
            return await JsonNotSucceedEditPartial(model);
        }

        try
        {
            var command = mapper.Map<UpdateFormAttributeTabCommand>(model);
            // If Id is null, reading Value throws InvalidOperationException. The catch below turns
            // that into a model error.
            var result = await apiContext.FormAttributeTabClient.UpdateAsync(command, model.Id!.Value);
            // This uses the same rule as Create: the status is compared to 201, and the form is
            // re-rendered only when the applied errors make ModelState invalid.
            if (result.StatusCode != HttpStatusCode.Created)
            {
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
        }
        catch (Exception ex)
        {
            this.ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedEditPartial(model);
        }


        return JsonSucced();
    }



    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Remove(Guid tabId)
    {
        var result = await apiContext.FormAttributeTabClient.RemoveAsync(tabId);
        // Only 204 from the API is passed on as NoContent. Every other status becomes a bare 400.
        if (result != HttpStatusCode.NoContent)
        {
            return BadRequest();
        }
        return NoContent();
    }
}
