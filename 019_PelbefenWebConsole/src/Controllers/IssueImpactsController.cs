#region

using AutoMapper;

using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.IssueImpact;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Queries;
using Pelbefen.Web.Console.Models.Settings.Translation;

using SixLabors.ImageSharp;

#endregion

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Manages CRUD operations for issue impact entries used to
/// categorise the breadth of a ticket's impact throughout the helpdesk.
/// </summary>
public class IssueImpactsController : BaseHorizonController
{
    private IStringLocalizer<IssueImpactsController> _localizer;

    private readonly TranslationService translationService;

    /// <param name="apiContext">Invocation context for the backend API.</param>
    /// <param name="localizer">Localises UI strings.</param>
    /// <param name="translationService">Resolves user language preferences.</param>
    /// <param name="notificationService">Dispatches application notifications.</param>
    /// <param name="mapper">AutoMapper instance for DTO ↔ view-model conversion.</param>
    public IssueImpactsController(
        ApiContext apiContext,
        IStringLocalizer<IssueImpactsController> localizer,
        TranslationService translationService,
        NotificationService notificationService,
        IMapper mapper)
        : base(apiContext, notificationService, mapper)
    {
        _localizer = localizer;
        this.translationService = translationService;
    }

    /// <summary>Renders the impact configuration grid.</summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewIssueImpactList)]
    public IActionResult Index()
    {
        return View();
    }

    /// <summary>
    /// Returns all impacts as a Kendo UI result, ordered by weight.
    /// </summary>
    /// <param name="request">Kendo grid filter/sort context.</param>
    [AuthorizePolice(PermissionCode.AccessToPreviewIssueImpactList)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var result = (await apiContext.IssueImpacts.GetAllAsync()).ToList();
        // The grid receives the list already ordered by weight, so the Kendo request only adds its
        // own filtering, sorting and paging on top of that order.
        var impactInVMs = mapper.Map<List<IssueImpactVM>>(result.OrderBy(x => x.Weight).ToList());
        return Json(impactInVMs.ToDataSourceResult(request));
    }

    /// <summary>
    /// Returns all impacts as <c>IssueImpactListVM</c> records, ordered by weight,
    /// for use in selection lists.
    /// </summary>
    /// <param name="request">Kendo grid filter/sort context.</param>
    [MarkedAsNotSecured("This is not a sensitive data", SecurityRisk.Low)]
    public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
    {
        var result = (await apiContext.IssueImpacts.GetAllForListAsync()).ToList();
        // Selection lists get the same weight order so dropdowns show impacts from lowest to
        // highest weight.
        var impactInVMs = mapper.Map<List<IssueImpactListVM>>(result.OrderBy(x => x.Weight).ToList());
        return Json(impactInVMs.ToDataSourceResult(request));
    }

    /// <summary>Renders the create-impact dialog.</summary>
    [AuthorizePolice(PermissionCode.PossibilityToAddIssueImpact)]
    public async Task<IActionResult> Create()
    {
        var locSettings = await translationService.GetLocalizationSettings();
        // The view model is seeded with the user's available languages so the form shows one name
        // field per language.
        return PartialView(new IssueImpactVM(locSettings.UserAvalaibleLanguages));
    }

    /// <summary>
    /// Persists a new issue impact from the provided view model.
    /// </summary>
    /// <param name="model">Form data from the create dialog.</param>
    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddIssueImpact)]
    public async Task<IActionResult> Create(IssueImpactVM model)
    {
        // Failed validation returns false plus the re-rendered dialog HTML, so the client can
        // replace the dialog content in place.
        if (!ModelState.IsValid)
        {
            var viewString = await this.RenderViewAsync("Create", model, true);
            return Json<bool, string>(false, viewString);
        }

        try
        {
            var apiInput = mapper.Map<CreateIssueImpactCommand>(model);

            // White is the default picker colour, so choosing it is sent as no colour at all.
            // Color.ParseHex throws on a null or malformed value, which lands in the catch below
            // and is shown as a form error.
            if (Color.White == Color.ParseHex(model.Color))
            {
                apiInput.Color = null;
            }

            var apiResponse = await apiContext.IssueImpacts.CreateAsync(apiInput);
            // Errors returned by the API are copied into ModelState, so the second validity check
            // catches server-side rejections such as duplicates.
            ApplyModelErrors(apiResponse);

            if (!ModelState.IsValid)
            {
                var viewString = await this.RenderViewAsync("Create", model, true);
                return Json<bool, string>(false, viewString);
            }
        }
        catch (Exception e)
        {
            // The exception message is shown as a form-level error, so the dialog stays open
            // instead of failing the request.
            ModelState.AddModelError("", e.Message);
            var viewString = await this.RenderViewAsync("Create", model, true);
            return Json<bool, string>(false, viewString);
        }

        // The notification names the impact in the current user's culture, substituted into the
        // localised template at %name%.
        await Notify(_localizer["Added new issue impact named %name%..."].Value.Replace("%name%",
                         model.Name.GetTranslation(User.GetCulture())),
                     ResultMessageLevel.Info);
        return Json<bool>(true);
    }

    /// <summary>Renders the edit dialog for an existing impact.</summary>
    /// <param name="id">Unique identifier of the impact to edit.</param>
    [AuthorizePolice(PermissionCode.PossibilityToEditIssueImpact)]
    public async Task<IActionResult> Edit(Guid id)
    {
        var locSettings = await translationService.GetLocalizationSettings();
        var svmResult = await apiContext.IssueImpacts.GetAsync(id);
        var svm = mapper.Map<IssueImpactVM>(svmResult);
        // A stored impact may have no name or lack some languages; both are filled in so every
        // available language gets an input.
        svm.Name ??= new TranslationInlineVM(locSettings.UserAvalaibleLanguages);
        svm.Name.AddMissingTranslations(locSettings.UserAvalaibleLanguages);
        // A missing colour is shown as white, matching the rule in the POST actions that turns
        // white back into no colour.
        svm.Color ??= "#FFFFFF";
        return PartialView(svm);
    }

    /// <summary>
    /// Applies changes to an existing impact from the submitted view model.
    /// </summary>
    /// <param name="model">Form data from the edit dialog.</param>
    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssueImpact)]
    public async Task<IActionResult> Edit(IssueImpactVM model)
    {
        if (!ModelState.IsValid)
        {
            var viewString = await this.RenderViewAsync("Edit", model, true);
            return Json<bool, string>(false, viewString);
        }

        try
        {
            var apiInput = mapper.Map<UpdateIssueImpactCommand>(model);

            if (Color.White == Color.ParseHex(model.Color))
            {
                apiInput.Color = null;
            }

            // The edit form must post back the Id; a missing one throws here and is reported
            // through the catch as a form error.
            var apiResponse = await apiContext.IssueImpacts.UpdateAsync(apiInput, (Guid)model.Id!);
            ApplyModelErrors(apiResponse);

            if (!ModelState.IsValid)
            {
                var viewString = await this.RenderViewAsync("Edit", model, true);
                return Json<bool, string>(false, viewString);
            }
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            var viewString = await this.RenderViewAsync("Edit", model, true);
            return Json<bool, string>(false, viewString);
        }

        await Notify(_localizer["Updated issue impact named %name%..."].Value.Replace("%name%",
                         model.Name.GetTranslation(User.GetCulture())),
                     ResultMessageLevel.Info);
        return Json<bool>(true);
    }

    /// <summary>Returns the wide-block list partial view for issue impacts.</summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewIssueImpactList)]
    public IActionResult GetIssueImpactsListView()
    {
        return PartialView("../Partial/HelpdeskConfiguration/IssueImpactWideBlocksListView");
    }

    /// <summary>
    /// Deletes an impact; notifies the user when it cannot be deleted because it is in use.
    /// </summary>
    /// <param name="id">Unique identifier of the impact to delete.</param>
    [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueImpact)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var result1 = await apiContext.IssueImpacts.RemoveAsync(id);

        // Only 204 No Content counts as deleted; any other status is taken to mean the impact is
        // still in use.
        if ((System.Net.HttpStatusCode)result1 != System.Net.HttpStatusCode.NoContent)
        {
            await Notify(_localizer["Cannot be deleted because used"].Value, ResultMessageLevel.Error);
            return Json<bool>(false);
        }
        else
        {
            // A successful delete returns an empty 204 rather than a JSON true.
            return NoContent();
        }
    }
}
