/*
 * Serves the console's translation settings screens: grid and list data feeds, create and edit
 * dialogs, a picker dialog, deletion and a bulk cleanup of unused translations. Each action calls
 * the remote API through the API context, turns DTOs into view models with AutoMapper or
 * TranslationVM.FromDto, and returns either a partial view or JSON. Every write the API reports as
 * successful removes the "Translations" entry from the shared memory cache, so the next reader
 * rebuilds it. Create and edit dialogs offer only the languages enabled in the localization
 * settings that TranslationService supplies, while the grid covers every language code.
 */
using AutoMapper;
using Dates.Recurring;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Web.DTO.Settings.Translation.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Queries;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;

using System.Net;

namespace Pelbefen.Web.Console.Controllers
{

    public class TranslationsController : BaseHorizonController
    {
        /// <summary>
        /// Assigned in the constructor; Edit (GET) and Remove reach the API client through this
        /// field, while the other actions use the inherited apiContext.
        /// </summary>
        private ApiContext _apiContext = null;
        private readonly IStringLocalizer<TranslationVM> groupedTranslationLocalizer;
        /// <summary>
        /// Shared cache whose "Translations" entry is removed after each successful create, edit,
        /// removal and cleanup.
        /// </summary>
        private readonly IMemoryCache memoryCache;
        /// <summary>
        /// Supplies the localization settings whose UserAvalaibleLanguages decide which language
        /// entries the dialogs show.
        /// </summary>
        private readonly TranslationService translationService;
        public TranslationsController(
            ApiContext apiContext,
            NotificationService notificationService,
            IStringLocalizer<TranslationVM> groupedTranslationLocalizer,       
            IMemoryCache memoryCache,
            IMapper mapper,
            TranslationService translationService) : base(apiContext, notificationService, mapper)
        {
            this._apiContext = apiContext;
            this.groupedTranslationLocalizer = groupedTranslationLocalizer;
            this.memoryCache = memoryCache;
            this.translationService = translationService;
        }

        [AuthorizePolice(PermissionCode.FullAccessToTranslations)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            var vm = new TranslationsGridVM(groupedTranslationLocalizer);
            return await GridResult(vm, viewDefinitionId);
        }

        [AuthorizePolice(PermissionCode.FullAccessToTranslations)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, bool includeFileAttachments = false)
        {
            // The current HTTP request itself is handed to the API client.
            var res = await apiContext.Translations.GetAllAsync(this.Request);

            // Every LanguageCode value is passed, so grid rows are built for all languages, unlike
            // Create and Edit, which use only the enabled ones.
            var datasourceresult = res.ToDataSourceResult<TranslationDto, TranslationVM>(
                (dto) => TranslationVM.FromDto(dto, System.Enum.GetValues<LanguageCode>()));
            return Json(datasourceresult);
        }

        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
        {
            var dtos = await apiContext.Translations.GetAllForListAsync();
            // Kendo's ToDataSourceResult then pages, sorts and filters the mapped list in memory
            // according to the request.
            var models = mapper.Map<List<TranslationListVM>>(dtos);
            return Json(models.ToDataSourceResult(request));
        }


        [AuthorizePolice(PermissionCode.FullAccessToTranslations)]
        public async Task<ActionResult> Create()
        {
            // only allow update entires enabled in configuration
            var locConfig = await this.translationService.GetLocalizationSettings();
            var vm = new TranslationVM(locConfig.UserAvalaibleLanguages);
            return PartialView("Create", vm);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToTranslations)]
        public async Task<IActionResult> Create(TranslationVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            // Starts as Guid.Empty and is set only from a 201 Created response.
            Guid? translationId = Guid.Empty;
            try
            {
                // Mapping failures and API exceptions both land in the catch below and surface as
                // a form-level error carrying the exception message.
                var cmd = mapper.Map<CreateTranslationCommand>(model);

                //Invoke remote create
                var response = await this.apiContext.Translations.CreateAsync(cmd);

                // Only 201 Created yields an id; for example, a 400 response with no model errors
                // ends up as the form error "Request failed: BadRequest".
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    translationId = response.Content.Id;
                }
                else
                {
                    //if failed move api erros back to controller
                    ApplyModelErrors(response);
                    // If the API response produced no model errors, a form-level error with the
                    // status is added so the call is reported as failed.
                    if (ModelState.IsValid)
                        ModelState.AddModelError("", "Request failed: " + response.StatusCode);
                    return await JsonNotSucceedCreatePartial(model);
                }

            }
            catch (System.Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            // Runs only after a successful create, so cached translations are rebuilt on next read.
            this.memoryCache.Remove("Translations");
            // Value carries the id read from the 201 response.
            return Json(new
            {
                success = true,
                Value = translationId
            });

        }

        [AuthorizePolice(PermissionCode.FullAccessToTranslations)]
        public async Task<ActionResult> Edit(Guid id)
        {
            // Loads the translation with its entries, then builds the view model for the enabled
            // languages only.
            var translation = await _apiContext.Translations.WithEntries().GetAsync(id);
            var locConfig = await this.translationService.GetLocalizationSettings();
            var vm = TranslationVM.FromDto(translation, locConfig.UserAvalaibleLanguages);
            return PartialView("Edit", vm);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToTranslations)]
        public async Task<IActionResult> Edit(TranslationVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                // An exception here, from the mapping or the API call, skips cache removal and
                // re-renders the edit form with the message.
                var cmd = mapper.Map<UpdateTranslationCommand>(model);

                //Invoke remote update
                var response = await this.apiContext.Translations.UpdateAsync(cmd, model.Id);

                // Only 200 OK counts as success; any other status is reported as failed.
                if (!response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    ApplyModelErrors(response);
                    if (ModelState.IsValid)
                        ModelState.AddModelError("", "Request failed: " + response.StatusCode);
                    return await JsonNotSucceedEditPartial(model);
                }

            }
            catch (System.Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            // Reached only when the API answered 200 OK.
            this.memoryCache.Remove("Translations");
            return Json(new
            {
                success = true
            });
        }

        [AuthorizePolice(PermissionCode.FullAccessToTranslations)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // delete selected item
            var httpresponse = await this._apiContext.Translations.RemoveAsync(id);

            // The removal result is compared as a status code; anything but 204 No Content
            // notifies the client and answers 400, leaving the cache untouched.
            if ((HttpStatusCode)httpresponse != HttpStatusCode.NoContent)
            {
                await NotiffyClientAsync(httpresponse,true);
                return BadRequest();
            }
            this.memoryCache.Remove("Translations");
            return NoContent();
        }




        [MarkedAsNotSecured]
        public IActionResult Select(Guid? selectedId = null)
        {
            // Open to any caller; the dialog starts with the given id preselected, or with none
            // when it is null.
            return PartialView("Select", new SelectTranslationVM { SelectedId = selectedId });
        }

        [HttpPost]
        [MarkedAsNotSecured]
        public async Task<IActionResult> Select(SelectTranslationVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            // Without a selection the call still succeeds but returns no Value, so a cleared
            // selection is reported as success with no translation.
            if (model.SelectedId.HasValue)
            {
                // The chosen translation is loaded with its entries and returned mapped to
                // TranslationVM.
                var response = await apiContext.Translations.WithEntries().GetAsync(model.SelectedId.Value);
                return Json(new { success = true, Value = mapper.Map<TranslationVM>(response) });
            }
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.FullAccessToTranslations)]
        public async Task<IActionResult> RemoveUnusedTranslations()
        {
            // The notifications bracket the API call; if it throws, the completion notice and the
            // cache removal are skipped.
            await Notify("Cleaning started.");
            var result = await this.apiContext.Translations.RemoveUnusedTranslations();
            await Notify("Cleaning completed.");
            this.memoryCache.Remove("Translations");

            return JsonSucced();
        }
    }

}
