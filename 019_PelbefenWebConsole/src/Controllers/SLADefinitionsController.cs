/*
 * Serves the web console's pages and JSON endpoints for SLA definitions: a Kendo grid list, create
 * and edit dialogs returned as partial views, a details page, removal, cloning and bulk toggling.
 * Every action goes through the SLADefinitions client on the shared apiContext, and AutoMapper
 * converts between API DTOs and SLADefinitionVM. Form posts follow one pattern: check ModelState,
 * call the API, pass the response to ApplyModelErrors, then either re-render the partial through
 * the JsonNotSucceed helpers or send a localized notification and a success flag. The two injected
 * localizers are handed to view models or used for notification texts.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.SLACondition;
using Pelbefen.Web.Console.Models.HelpDesk.SLADefinition;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Queries;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class SLADefinitionsController : BaseHorizonController
    {
        /// <summary>
        /// Resolves this controller's own notification texts, while sharedLocalizer below is the
        /// one assigned to view models in All and Details.
        /// </summary>
        private IStringLocalizer<SLADefinitionsController> localizer;
        IHtmlLocalizer<SharedResource> sharedLocalizer;
        /// <summary>
        /// Supplies the user's available languages, which seed the translatable Name and
        /// Description of the create and edit forms.
        /// </summary>
        private readonly TranslationService translationService;
        public SLADefinitionsController(ApiContext apiContext, IStringLocalizer<SLADefinitionsController> localizer, IHtmlLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, TranslationService translationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
        }



        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewSLADefinitionList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            return GridResult(new SLADefinitionGridVM(), viewDefinitionId);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, int? actionId = null)
        {
            //Get filtered list

            var response = await apiContext.SLADefinitions.GetAllAsync(Request);

            // The returned list is mapped to view models first, so the actionId filter and Kendo's
            // paging below both run in memory on that list.
            var dataList = mapper.Map<List<SLADefinitionVM>>(response.Content);
            dataList.ForEach(x =>
            {
                x.Localizer = sharedLocalizer;
            });

            // The filter runs before ToDataSourceResult, so the grid's total counts only matching
            // rows; for example actionId 2 keeps rows whose SLAAction casts to 2, and a null
            // actionId keeps every row.
            if (actionId.HasValue)
            {
                dataList = dataList.Where(x => (int)x.SLAAction == actionId).ToList();
            }

            // ToDataSourceResult applies the grid request's sorting, filtering and paging and
            // wraps the rows with their total for the Kendo grid.
            return Json(dataList.ToDataSourceResult(request));

        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddSLADefinition)]
        public async Task<IActionResult> Create()
        {
            //Localization Settings
            var localizationSettings = await translationService.GetLocalizationSettings();

            // The new view model is seeded with the user's available languages from the
            // localization settings.
            var model = new SLADefinitionVM(localizationSettings.UserAvalaibleLanguages);

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddSLADefinition)]
        public async Task<IActionResult> Create(SLADefinitionVM model)
        {
            

            // An invalid post goes straight back to the partial without calling the API.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            try // Use try-catch to catch all exceptions (still handled by the ExceptionHandler)
            {
                var dto = mapper.Map<CreateSLADefinitionCommand>(model);
                // The type is always set to Normal after mapping, whatever the mapping produced.
                dto.SLAType = Shared.SLADefinitionType.Normal;
                var response = await apiContext.SLADefinitions.CreateAsync(dto);

                // Only 201 Created counts as success; any other status is passed to
                // ApplyModelErrors, and the outcome is then decided by ModelState alone.
                if (response.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(response);

                    if (!ModelState.IsValid) // Check again if the model is correct
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is added under the empty key, so it is an error on the
                // model as a whole rather than on one field.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
            // The localized template's {0} is replaced by the name in the user's culture, e.g. a
            // name "Gold" gives "Added new SLA definition 'Gold'...".
            await Notify(localizer["Added new SLA definition '{0}'..."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));
            return Json(new { success = true });
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditSLADefinition)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var sla = await apiContext.SLADefinitions.GetAsync(id);
            //Localization Settings
            var localizationSettings = await translationService.GetLocalizationSettings();
            var model = mapper.Map<SLADefinitionVM>(sla);

            // Creates Name or Description when the API returned none, so AddMissingTranslations is
            // never called on null; without the ??= such a definition would throw a
            // NullReferenceException here.
            model.Name ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            model.Name.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            model.Description ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            model.Description.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditSLADefinition)]
        public async Task<IActionResult> Edit(SLADefinitionVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                var dto = mapper.Map<UpdateSLADefinitionCommand>(model);
                // DurationInSeconds is copied straight from the posted model after mapping, so the
                // command carries that value whatever the mapping set.
                dto.DurationInSeconds = model.DurationInSeconds;
                // model.Id.Value throws when Id is null; the catch below turns that into a model
                // error like any API failure.
                var response = await apiContext.SLADefinitions.UpdateAsync(dto, model.Id.Value);

                // Unlike Create, no status code is checked here: success depends only on whether
                // ModelState is still valid after ApplyModelErrors.
                ApplyModelErrors(response);

                if (!ModelState.IsValid) // Check again if the model is correct
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }
            await Notify(localizer["Updated SLA definition '{0}'..."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));
            return JsonSucced();
        }

        [AuthorizePolice(Shared.PermissionCode.AccessToSLADefinitionDetails)]
        public async Task<IActionResult> Details(Guid id)
        {
            var response = await apiContext.SLADefinitions.GetAsync(id);

            var model = mapper.Map<SLADefinitionVM>(response);
            model.Localizer = sharedLocalizer;

            // One condition grid per action type (Start, Pause, Reset, Stop), all bound to this
            // definition's id and each given a distinct grid name.
            var dataList = new SLADefinitionDetailsVM()
            {
                SLA = model,
                SLAConditionsStartGrid = new SLAConditionGridVM(id, Shared.Helpdesk.SLAConditionActionType.Start, "GridSLAConditionsStart"),
                SLAConditionsPauseGrid = new SLAConditionGridVM(id, Shared.Helpdesk.SLAConditionActionType.Pause,  "GridSLAConditionsPause"),
                SLAConditionsResetGrid = new SLAConditionGridVM(id, Shared.Helpdesk.SLAConditionActionType.Reset, "GridSLAConditionsReset"),
                SLAConditionsStopGrid = new SLAConditionGridVM(id, Shared.Helpdesk.SLAConditionActionType.Stop, "GridSLAConditionsStop"),
            };

            return View(dataList);
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToRemoveSLADefinition)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.SLADefinitions.RemoveAsync(id);
            // Only 204 NoContent is success; any other status becomes a 400 with no body.
            if (response != System.Net.HttpStatusCode.NoContent)
                return BadRequest();

            return NoContent();
        }


        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddSLADefinition)]
        public Task<IActionResult> Clone(Shared.Common.BusinessObjectType objectType, Guid id)
        {
            // Builds the clone form from the posted object type and id and hands it, with the
            // FormDefinition client and the FormDefinitions clone view, to ClonePostAction.
            return ClonePostAction(new CloneBusinessObjectFormVM()
            {
                ClonedObjectId = id,
                ClonedObjectType = objectType,
            }, apiContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");
        }


        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditSLADefinition)]
        public async Task<IActionResult> Toggle(
            [FromBody] SLADefinitionBulkToggleCommand model)
        {
            if (!ModelState.IsValid)
            {
                // The command is bound from the JSON body; a validation failure returns 400 with
                // ModelState.ValidationState, as does an exception below once its message is added
                // to ModelState.
                return BadRequest(ModelState.ValidationState);
            }

            try
            {
                // Success is reported whenever BulkToggle returns without throwing; its response
                // is not inspected.
                var response = await apiContext.SLADefinitions.BulkToggle(model);
                return JsonSucced();
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return BadRequest(ModelState.ValidationState);
            }
        }
    }
}
