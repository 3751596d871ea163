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
using Pelbefen.Web.Console.Models.HelpDesk.IssuePriority;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries;
using Pelbefen.Web.Console.Models.Settings.Translation;

using SixLabors.ImageSharp;

#endregion

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Manages CRUD operations for issue priority entries used to
/// indicate the urgency of helpdesk tickets.
/// </summary>
public class IssuePrioritiesController : BaseHorizonController
{
    private IStringLocalizer<IssuePrioritiesController> localizer;

    private readonly TranslationService translationService;

    /// <param name="apiContext">Invocation context for the backend API.</param>
    /// <param name="localizer">Localises UI strings.</param>
    /// <param name="translationService">Resolves user language preferences.</param>
    /// <param name="notificationService">Dispatches application notifications.</param>
    /// <param name="mapper">AutoMapper instance for DTO ↔ view-model conversion.</param>
    public IssuePrioritiesController(
        ApiContext apiContext,
        IStringLocalizer<IssuePrioritiesController> localizer,
        TranslationService translationService,
        NotificationService notificationService,
        IMapper mapper)
        : base(apiContext, notificationService, mapper)
    {
        this.localizer = localizer;
        this.translationService = translationService;
    }

    /// <summary>Renders the priority configuration grid.</summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewIssuePriorityList)]
    public IActionResult Index()
    {
        return View();
    }

    /// <summary>
    /// Returns all priorities as a Kendo UI result, ordered by weight.
    /// </summary>
    /// <param name="request">Kendo grid filter/sort context.</param>
    [AuthorizePolice(PermissionCode.AccessToPreviewIssuePriorityList)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var result = (await apiContext.IssuePriorities.GetAllAsync()).ToList();
        // Priorities are ordered by weight before the Kendo request applies its own filtering,
        // sorting and paging.
        var priorityVMs = mapper.Map<List<IssuePriorityVM>>(result.OrderBy(x => x.Weight).ToList());
        return Json(priorityVMs.ToDataSourceResult(request));
    }

    /// <summary>
    /// Returns all priorities as <c>IssuePriorityListVM</c> records, ordered by weight,
    /// for use in selection lists.
    /// </summary>
    /// <param name="request">Kendo grid filter/sort context.</param>
    /// <param name="issueCategoryId">Optional category filter.</param>
    [MarkedAsNotSecured("This is not a sensitive data", SecurityRisk.Low)]
    public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request, Guid? issueCategoryId = default)
    {
        // When issueCategoryId is null, no category is passed to the API; otherwise the list is
        // narrowed to that category.
        var result = (await apiContext.IssuePriorities.GetAllForListAsync(issueCategoryId)).ToList();
        var priorityVMs = mapper.Map<List<IssuePriorityListVM>>(result.OrderBy(x => x.Weight).ToList());
        return Json(priorityVMs.ToDataSourceResult(request));
    }

    /// <summary>Renders the create-priority dialog.</summary>
    [AuthorizePolice(PermissionCode.PossibilityToAddIssuePriority)]
    public async Task<IActionResult> Create()
    {
        var locSettings = await translationService.GetLocalizationSettings();
        // The new view model carries one name entry per language available to the user.
        return PartialView(new IssuePriorityVM(locSettings.UserAvalaibleLanguages));
    }

    /// <summary>
    /// Persists a new issue priority from the provided view model.
    /// </summary>
    /// <param name="model">Form data from the create dialog.</param>
    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddIssuePriority)]
    public async Task<IActionResult> Create(IssuePriorityVM model)
    {
        if (!ModelState.IsValid)
        {
            // Invalid input returns a failed result with the re-rendered create dialog so the
            // client can show the errors.
            return await JsonNotSucceedCreatePartial(model);
        }

        try
        {
            var apiInput = mapper.Map<CreateIssuePriorityCommand>(model);

            // White is stored as no colour; a null or malformed hex value makes ParseHex throw and
            // ends in the catch below.
            if (Color.White == Color.ParseHex(model.Color))
            {
                apiInput.Color = null;
            }

            var apiResponse = await apiContext.IssuePriorities.CreateAsync(apiInput);
            // API validation errors are merged into ModelState so they are reported in the same
            // way as local validation errors.
            ApplyModelErrors(apiResponse);

            if (!this.ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            // An exception is shown as a form-level error on the re-rendered create dialog.
            var viewString = await this.RenderViewAsync("Create", model, true);
            return Json<bool, string>(false, viewString);
        }

        // The confirmation uses the name in the user's culture, substituted at %name%.
        await Notify(localizer["Added new issue priority named %name%..."].Value.Replace("%name%",
                         model.Name.GetTranslation(User.GetCulture())),
                     ResultMessageLevel.Info);
        return JsonSucced();
    }

    /// <summary>Renders the edit dialog for an existing priority.</summary>
    /// <param name="id">Unique identifier of the priority to edit.</param>
    [AuthorizePolice(PermissionCode.PossibilityToEditIssuePriority)]
    public async Task<IActionResult> Edit(Guid id)
    {
        var locSettings = await translationService.GetLocalizationSettings();
        var svmResult = await apiContext.IssuePriorities.GetAsync(id);
        var svm = mapper.Map<IssuePriorityVM>(svmResult);
        // Missing names and missing languages are filled in so the form has a field for every
        // available language.
        svm.Name ??= new TranslationInlineVM(locSettings.UserAvalaibleLanguages);
        svm.Name.AddMissingTranslations(locSettings.UserAvalaibleLanguages);
        // A priority without a colour opens as white, which the POST action maps back to no
        // colour.
        svm.Color ??= "#FFFFFF";
        return PartialView(svm);
    }

    /// <summary>
    /// Applies changes to an existing priority from the submitted view model.
    /// </summary>
    /// <param name="model">Form data from the edit dialog.</param>
    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssuePriority)]
    public async Task<IActionResult> Edit(IssuePriorityVM model)
    {
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedEditPartial(model);
        }

        try
        {
            var apiInput = mapper.Map<UpdateIssuePriorityCommand>(model);

            if (Color.White == Color.ParseHex(model.Color))
            {
                apiInput.Color = null;
            }

            // A null Id throws here and is returned to the dialog as an error through the catch.
            var apiResponse = await apiContext.IssuePriorities.UpdateAsync(apiInput, (Guid)model.Id!);
            ApplyModelErrors(apiResponse);

            if (!this.ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedEditPartial(model);
        }

        await Notify(localizer["Updated issue priority named %name%..."].Value.Replace("%name%",
                         model.Name.GetTranslation(User.GetCulture())),
                     ResultMessageLevel.Info);
        return JsonSucced();
    }

    /// <summary>Returns the wide-block list partial view for issue priorities.</summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewIssuePriorityList)]
    public IActionResult GetIssuePrioritiesListView()
    {
        return PartialView("../Partial/HelpdeskConfiguration/IssuePriorityWideBlocksListView");
    }

    /// <summary>
    /// Deletes a priority; notifies the user when it cannot be deleted because it is in use.
    /// </summary>
    /// <param name="id">Unique identifier of the priority to delete.</param>
    [AuthorizePolice(PermissionCode.PossibilityToRemoveIssuePriority)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var result1 = await apiContext.IssuePriorities.RemoveAsync(id);

        // Any status other than 204 is treated as the priority still being in use and is reported
        // as an error.
        if ((System.Net.HttpStatusCode)result1 != System.Net.HttpStatusCode.NoContent)
        {
            await Notify(localizer["Cannot be deleted because used"].Value, ResultMessageLevel.Error);
            return Json<bool>(false);
        }
        else
        {
            // A successful delete answers 204 with no body.
            return NoContent();
        }
    }
}
