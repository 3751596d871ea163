/*
 * Handles help-desk communication channels: it lists them for Kendo grids, renders create and edit
 * popups, saves them through the API, and removes them. A GET Create or Edit returns a partial
 * view whose translatable name has an entry per language available to the user. The matching POST
 * maps the view model to an API command with AutoMapper and sends it. API validation errors are
 * merged into ModelState through the base class. The action then returns either success JSON or
 * JSON carrying the re-rendered form. Remove turns the API's HTTP status into a user notification
 * plus a matching result.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.CommunicationChannel;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

public class CommunicationChannelsController :
    BaseHorizonController
{
    private IStringLocalizer<CommunicationChannelsController> localizer;
    /// <summary>
    /// Supplies the localization settings whose user-available languages seed the translation
    /// inputs.
    /// </summary>
    private readonly TranslationService translationService;

    public CommunicationChannelsController(
        ApiContext apiContext,
        IStringLocalizer<CommunicationChannelsController> localizer,
        NotificationService notifficationService,
        TranslationService translationService,
        IMapper mapper)
        : base(apiContext, notifficationService, mapper)
    {
        this.localizer = localizer;
        this.translationService = translationService;
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewCommunicationChannelList)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var entities = await apiContext.CommunicationChannelClient.GetAllAsync();
        // The full channel list is fetched and mapped, then Kendo applies the grid's paging,
        // sorting and filtering in memory.
        var models = mapper.Map<List<CommunicationChannelVM>>(entities);
        return Json(models.ToDataSourceResult(request));
    }
    
    [MarkedAsNotSecured("This is not a sensitive data", SecurityRisk.Low)]
    public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
    {
        var entities = await apiContext.CommunicationChannelClient.GetAllForListAsync();
        var models = mapper.Map<List<CommunicationChannelListVM>>(entities);
        return Json(models.ToDataSourceResult(request));
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddCommunicationChannel)]
    public async Task<IActionResult> Create()
    {
        var localizationSettings = await translationService.GetLocalizationSettings();
        // A new model is seeded with the user's available languages so the form shows a name input
        // per language.
        return PartialView(new CommunicationChannelVM(localizationSettings.UserAvalaibleLanguages));
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddCommunicationChannel)]
    public async Task<IActionResult> Create(CommunicationChannelVM model)
    {
        // Binding or annotation failures return the form before any API call is made.
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedCreatePartial(model);
        }

        try
        {
            var cmd = mapper.Map<CreateCommunicationChannelCommand>(model);
            var result = await apiContext.CommunicationChannelClient.CreateAsync(cmd);
            // Server-side validation failures are copied into ModelState, so the check that
            // follows catches them as well.
            ApplyModelErrors(result);
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }
        }
        catch (Exception ex)
        {
            // The empty key makes the exception message a model-level error rather than one tied
            // to a field.
            ModelState.AddModelError("", ex.Message);
            // The Create partial is rendered to HTML and returned as JSON with success = false, so
            // the popup can redisplay it with the error.
            var partialViewHtml = await this.RenderViewAsync("Create", model, true);
            return Json(new { success = false, partialViewHtml });
        }


        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditCommunicationChannel)]
    public async Task<IActionResult> Edit(Guid id)
    {
        var localizationSettings = await translationService.GetLocalizationSettings();
        var entity = await apiContext.CommunicationChannelClient.GetAsync(id);
        var model = mapper.Map<CommunicationChannelVM>(entity);
        // A stored channel may map without a name; an empty translation set is created for the
        // available languages.
        model.Name ??= new Models.Settings.Translation.TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
        // Fills in entries for available languages that the stored name does not yet have.
        model.Name.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
        return PartialView(model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditCommunicationChannel)]
    public async Task<IActionResult> Edit(CommunicationChannelVM model)
    {
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedEditPartial(model);
        }
        try
        {
            var cmd = mapper.Map<UpdateCommunicationChannelCommand>(model);
            // Id.Value throws when the posted model has no id; that exception lands in the catch
            // below and shows as a form error.
            var result = await apiContext.CommunicationChannelClient.UpdateAsync(cmd, model.Id.Value);
            ApplyModelErrors(result);
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedEditPartial(model);
        }
        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewCommunicationChannelList)]
    public IActionResult GetCommunicationChannelsListView()
    {
        // Relative view path, resolved from this controller's view folder to the shared help-desk
        // configuration partials.
        return PartialView("../Partial/HelpdeskConfiguration/CommunicationChannelWideBlocksListView");
    }

    [AuthorizePolice(PermissionCode.PossibilityToRemoveCommunicationChannel)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await apiContext.CommunicationChannelClient.RemoveAsync(id);
        // 409 means the channel is a system one; the user is notified and a Conflict result is
        // returned.
        if ((HttpStatusCode)response == HttpStatusCode.Conflict)
        {
            await Notify(localizer["Cannot remove system communication channel"], ResultMessageLevel.Error);
            return Conflict();
        }
        else if ((HttpStatusCode)response != HttpStatusCode.NoContent)
        {
            // Any other status except 204 is reported as the channel being in use, returned as
            // JSON with success = false rather than an error status.
            await Notify(localizer["Cannot be deleted because used"].Value, ResultMessageLevel.Error);
            return Json(new { success = false });
        }

        return NoContent();
    }
}
