/*
 * Does the same admin work for issue urgencies: list data, create and edit forms, and removal,
 * through apiContext.IssueUrgencies. Both list endpoints sort by Weight before the grid request is
 * applied. Create and Edit render failed forms inline as HTML inside JSON. Colour is handled in a
 * round trip: the Edit GET fills a missing colour with white so the picker has a value, and both
 * POSTs send a white colour to the API as null, meaning no colour was chosen.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.IssueUrgency;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries;
using SixLabors.ImageSharp;

namespace Pelbefen.Web.Console.Controllers
{
    public class IssueUrgenciesController : BaseHorizonController
    {
        private IStringLocalizer<IssueUrgenciesController> _localizer;
        private readonly TranslationService translationService;

        public IssueUrgenciesController(ApiContext apiContext, IStringLocalizer<IssueUrgenciesController> localizer, TranslationService translationService, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
            this.translationService = translationService;
        }

        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewIssueUrgencyList)]
        public IActionResult Index()
        {
            return View();
        }
        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewIssueUrgencyList)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            List<IssueUrgencyDto> result = await apiContext.IssueUrgencies.GetAllAsync();
            // Sorting by Weight before mapping makes weight the default order. For example,
            // weights 3, 1, 2 come out as 1, 2, 3, unless the grid request asks for another sort.
            var mappedData = mapper.Map<List<IssueUrgencyVM>>(result.OrderBy(x => x.Weight).ToList());
            return Json(mappedData.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This is not a sensitive data")]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            // This endpoint uses the lighter list DTO, sorts it the same way, and is not tied to a
            // permission code.
            List<IssueUrgencyListDto> result = await apiContext.IssueUrgencies.GetAllForListAsync();
            var mappedData = mapper.Map<List<IssueUrgencyListVM>>(result.OrderBy(x => x.Weight).ToList());

            return Json(mappedData.ToDataSourceResult(request));
        }


        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddIssueUrgency)]
        public async Task<IActionResult> Create()
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            // The languages seed one translation input per available language.
            return PartialView(new IssueUrgencyVM(localizationSettings.UserAvalaibleLanguages));
        }
        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddIssueUrgency)]
        public async Task<IActionResult> Create(IssueUrgencyVM model)
        {
            // The Create view is rendered to a string and returned as JSON, so the dialog can
            // replace its content with the errors shown.
            if (!ModelState.IsValid)
            {var html = await this.RenderViewAsync("Create", model, true); return Json(new { succeed =false, html });}

            try
            {
                // Mapping runs first so the white check that follows can clear Color on the
                // command only. "#FFFFFF" becomes null, while "#FF0000" is kept. A value ParseHex
                // cannot read throws inside the try and is reported as a form error.
                var issueUrgency = mapper.Map<CreateIssueUrgencyCommand>(model);
         
                //it means that user did not origionaly chosen the color
                if (Color.White == Color.ParseHex(model.Color)) issueUrgency.Color = null;
                var validationResult = await apiContext.IssueUrgencies.CreateAsync(issueUrgency);
                // API validation errors go into ModelState, and the re-check below re-renders the
                // form when any were returned.
                ApplyModelErrors(validationResult);

                if (!ModelState.IsValid)
                {var html = await this.RenderViewAsync("Create", model, true); return Json(new { succeed =false, html });}
            }
            catch (Exception ex)
            {
                // The exception message becomes a form-level error in the re-rendered Create view.
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("Create", model, true);
                return Json(new { succeed =false, html });
            }

            // The notification is sent only once the create has succeeded, naming the item in the
            // user's culture.
            await Notify(_localizer["Added new issue urgency named %name%..."].Value.Replace("%name%", model.Name.GetTranslation(this.User.GetCulture())));

            return Json(new { succeed = true });
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditIssueUrgency)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // The saved urgency is mapped, and Name is filled out to every available language so
            // the form has an input for each.
            var localizationSettings = await translationService.GetLocalizationSettings();

            IssueUrgencyDto Urgency = await apiContext.IssueUrgencies.GetAsync(id);
            var model = mapper.Map<IssueUrgencyVM>(Urgency);
            model.Name ??= new Models.Settings.Translation.TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            model.Name.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            model.Color ??= "#FFFFFF";
            return PartialView(model);
        }


        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditIssueUrgency)]
        public async Task<IActionResult> Edit(IssueUrgencyVM model)
        {
            if (!ModelState.IsValid)
            {var html = await this.RenderViewAsync("Edit", model, true); return Json(new { succeed = false, html });}

            try
            {
                // The colour handling is the same as in Create. White is sent as null after
                // mapping, so the view model still holds the hex string.
                var issueUrgency = mapper.Map<UpdateIssueUrgencyCommand>(model);

                //it means that user did not origionaly chosen the color
                if (Color.White == Color.ParseHex(model.Color)) issueUrgency.Color = null;

                // The target id comes from the posted model. A null id throws inside the try and
                // is shown as a form error.
                var validationResult = await apiContext.IssueUrgencies.UpdateAsync(issueUrgency, model.Id.Value);
                ApplyModelErrors(validationResult);

                if (!ModelState.IsValid)
                {var html = await this.RenderViewAsync("Edit", model, true); return Json(new { succeed = false, html });}
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("Edit", model, true);
                return Json(new { succeed = false, html });
            }
            await Notify(_localizer["Updated issue urgency named %name%..."].Value.Replace("%name%", model.Name.GetTranslation(this.User.GetCulture())));

            return Json(new { succeed = true });
        }

        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewIssueUrgencyList)]
        public IActionResult GetIssueUrgenciesListView()
        {
            // The relative path points to the shared help-desk configuration partial.
            return PartialView("../Partial/HelpdeskConfiguration/IssueUrgencyWideBlocksListView");
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToRemoveIssueUrgency)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // Only 204 counts as success. Every other status, with no separate conflict branch,
            // gets the in-use warning and a JSON failure body.
            var validationResult = await apiContext.IssueUrgencies.RemoveAsync(id);
            if (validationResult != System.Net.HttpStatusCode.NoContent)
            {
                await Notify(_localizer["Cannot be deleted because used"].Value, ApiClient.Client.ResultMessageLevel.Warning);

                return Json(new { success = false });
            }

            return NoContent();
        }
    }
}
