/*
 * Serves the help-desk issue-type admin screens: the list page, grid and list data, create and
 * edit forms, and removal. Every read goes through apiContext.IssueTypes. Results are turned into
 * IssueTypeVM, usually with AutoMapper, before they are returned as JSON or a view. Create and
 * Edit each pair a GET with a POST. The GET builds a partial form seeded with the user's available
 * languages from TranslationService. The POST maps the form to a command, sends it to the API,
 * copies any returned validation errors into ModelState, and answers with JSON that carries either
 * success or the re-rendered form HTML.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    public class IssueTypesController : BaseHorizonController
    {
        private IStringLocalizer<IssueTypesController> localizer;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly TranslationService translationService;

        public IssueTypesController(ApiContext apiContext, IStringLocalizer<IssueTypesController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, TranslationService translationService, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
        }
        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewIssueTypeList)]   
        public IActionResult Index()
        {
            return View();
        }
        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewIssueTypeList)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The full list is fetched, and paging, sorting and filtering from the Kendo request
            // are then applied in memory by ToDataSourceResult.
            List<IssueTypeDto> result = await apiContext.IssueTypes.GetAllAsync();
            var mappedData = mapper.Map<List<IssueTypeVM>>(result);

            return Json(mappedData.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This is not a sensitive data")]
        public async Task<List<IssueTypeVM>> GetAll()
        {
            // Unlike All, this returns the mapped list as-is, with no grid request processing, and
            // it is not tied to a permission code.
            List<IssueTypeDto> result = await apiContext.IssueTypes.GetAllAsync();
            return mapper.Map<List<IssueTypeVM>>(result);
        }

        public async Task<JsonResult> AllForList()
        {
            // The current HTTP request is handed to the API client overload, and each item is
            // projected with the IssueTypeVM constructor rather than AutoMapper.
            var response = await apiContext.IssueTypes.GetAllAsync(HttpContext.Request);
            var result = response.ToDataSourceResult(
                  x => new IssueTypeVM(x)
                );
            return Json(result);
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddIssueTypeChange)]
        public async Task<IActionResult> Create()
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            // Seeding the view model with the available languages gives the form one translation
            // input per language.
            return PartialView(new IssueTypeVM(localizationSettings.UserAvalaibleLanguages));
        }


        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddIssueTypeChange)]
        public async Task<IActionResult> Create(IssueTypeVM model)
        {
            // This check rejects input that fails binding or validation before any API call is
            // made.
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            try
            {
                var issueType = mapper.Map<CreateIssueTypeCommand>(model);
                var validationResult = await apiContext.IssueTypes.CreateAsync(issueType);
                // Server-side validation failures are copied into ModelState, so the second
                // IsValid check catches rejections that the first one could not see.
                ApplyModelErrors(validationResult);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedCreatePartial(model);
            }
            catch (Exception ex)
            {
                // The exception text is added under the empty key, so it shows as a form-level
                // error when the form is re-rendered with a succeed=false response.
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("Create", model, true);
                return Json(new { succeed = false, html });
            }

            // The notification runs only after a successful create, with %name% replaced by the
            // name's translation for the current user's culture.
            await Notify(localizer["Added new issue type named %name%..."].Value
                .Replace("%name%", model.Name.GetTranslation(this.User.GetCulture())));

            return JsonSucced();
        }


        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditIssueType)]
        public async Task<IActionResult> Edit(Guid id)
        {
            IssueTypeDto Type = await apiContext.IssueTypes.WithIssueTypeStatus().GetAsync(id);
            var localizationSettings = await translationService.GetLocalizationSettings();
            var model = mapper.Map<IssueTypeVM>(Type);
            model.IssueStatusIds = Type.IssueTypeStatus.Select(x => x.IssueStatusId).ToList();
            // A missing Name gets an empty translation set, and missing languages are then added.
            // The form therefore offers every available language, including ones added after the
            // type was saved.
            model.Name ??= new Models.Settings.Translation.TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            model.Name.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditIssueType)]
        public async Task<IActionResult> Edit(IssueTypeVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                var issueType = mapper.Map<UpdateIssueTypeCommand>(model);
                // The id comes from the posted model. If it is null, .Value throws inside the try,
                // and the message is shown as a form error.
                var validationResult = await apiContext.IssueTypes.UpdateAsync(issueType, model.Id.Value);
                ApplyModelErrors(validationResult);

                if (!ModelState.IsValid)
                    return await JsonNotSucceedEditPartial(model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            await Notify(localizer["Updated issue type named %name%..."].Value.Replace("%name%", model.Name.GetTranslation(this.User.GetCulture())));

            return JsonSucced();
        }

        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewIssueTypeList)]
        public IActionResult GetIssueTypesListView()
        {
            return PartialView("../Partial/HelpdeskConfiguration/IssueTypeWideBlocksListView");
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToRemoveIssueType)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // Only 204 counts as success. A 409 means a system object, which gets its own warning
            // and a Conflict result. Any other status is reported as the item being in use, with a
            // JSON failure body.
            var validationResult = await apiContext.IssueTypes.RemoveAsync(id);
            if (validationResult == HttpStatusCode.Conflict)
            {
                await Notify(localizer["Cannot remove system object"], ApiClient.Client.ResultMessageLevel.Warning);

                return Conflict();
            }
            if (validationResult != System.Net.HttpStatusCode.NoContent)
            {
                await Notify(localizer["Cannot be deleted because used"].Value, ApiClient.Client.ResultMessageLevel.Warning);

                return Json(new { success = false });
            }

            return NoContent();
        }

        [HttpGet]
        [MarkedAsNotSecured("This is not a sensitive data")]
        public async Task<JsonResult> GetBySystemCode(Guid? systemCode)
        {
            // The lookup result is wrapped in a data property for the client.
            var result = await apiContext.IssueTypes.GetBySystemTypeCodeAsync(systemCode.Value);
            return Json(new { data = result });
        }
    }
}
