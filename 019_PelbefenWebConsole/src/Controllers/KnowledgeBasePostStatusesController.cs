/*
 * Manages knowledge base post statuses for the helpdesk configuration screens, and every action
 * requires the same permission. The read actions load all statuses through the API client, map
 * them to inline view models and return them as JSON, either as a flat list or as a tree data
 * source. Create and Edit each pair a GET, which renders a partial form seeded with the user's
 * available languages, with a POST. The POST maps the model to a command, sends it to the API and
 * copies any API errors into ModelState. It then returns either a re-rendered partial or a success
 * JSON with a notification. Remove turns the API's status code into a Conflict result, a failure
 * JSON or NoContent.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Queries;
using System.Linq.Expressions;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action requires an authenticated user, and the permission attribute on each action
    /// narrows access further.
    /// </summary>
    [Authorize]
    public class KnowledgeBasePostStatusesController : BaseHorizonController
    {
        private readonly ApiContext _apiContext;
        private readonly NotificationService _notifficationService;
        private readonly IMapper _mapper;
        private readonly TranslationService _translationService;
        private readonly IStringLocalizer<KnowledgeBasePostStatusesController> _localizer;

        public KnowledgeBasePostStatusesController(
            ApiContext apiContext,
            NotificationService notifficationService,
            IMapper mapper,
            TranslationService translationService,
            IStringLocalizer<KnowledgeBasePostStatusesController> localizer
            ) : base(apiContext, notifficationService, mapper)
        {
            _apiContext = apiContext;
            _notifficationService = notifficationService;
            _mapper = mapper;
            _translationService = translationService;
            _localizer = localizer;
        }

        [AuthorizePolice(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Loads every status in one call and returns the mapped list as plain JSON rather than
            // as a DataSourceResult.
            var statuses = await apiContext.KnowledgeBasePostStatuses.GetAllAsync();
            var list = _mapper.Map<List<KnowledgeBastPostStatusInlineVM>>(statuses);
            return Json(list);
        }

        [AuthorizePolice(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)]
        public async Task<JsonResult> GetAllForList([DataSourceRequest] DataSourceRequest request)
        {
            var statuses = await apiContext.KnowledgeBasePostStatuses.GetAllAsync();
            var list = _mapper.Map<List<KnowledgeBastPostStatusInlineVM>>(statuses);

            // Id is the node key and the parent selector always yields null, so every status
            // becomes a root node and the tree is flat. Kendo applies the request's sorting and
            // filtering while building the result.
            var treeDs = list.ToTreeDataSourceResult(request,
                e => e.Id,
                e => (Guid?)null);

            return Json(treeDs);
        }

        [AuthorizePolice(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)]
        public IActionResult GetKnowledgeBasePostStatusesListView()
        {
            return PartialView("../Partial/HelpdeskConfiguration/KnowledgeBasePostStatusesListView");
        }

        [AuthorizePolice(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)]
        public async Task<IActionResult> Create()
        {
            var translations = await _translationService.GetLocalizationSettings();
            // Seeding the model with the user's available languages gives the form one name entry
            // per language.
            return PartialView(new KnowledgeBastPostStatusInlineVM(translations.UserAvalaibleLanguages));
        }

        [AuthorizePolice(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)]
        [HttpPost]
        public async Task<IActionResult> Create(KnowledgeBastPostStatusInlineVM model)
        {
            var translations = await _translationService.GetLocalizationSettings();

            // If the posted form fails validation, the re-rendered create partial is returned as
            // JSON and the API is never called.
            if (!ModelState.IsValid) return await JsonNotSucceedCreatePartial(model);

            try
            {
                var createCommand = mapper.Map<CreateKnowledgeBasePostStatusCommand>(model);
                var response = await apiContext.KnowledgeBasePostStatuses.CreateAsync(createCommand);

                // Errors reported in the API response are copied into ModelState, so the IsValid
                // check below catches rejections made by the server as well as local validation.
                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                // Any exception from mapping or the API call is shown as a model-level error, with
                // no field key, on the re-rendered Create view.
                ModelState.AddModelError("", ex.Message);
                var pv = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, pv });
            }

            // The localized template's {0} placeholder is filled by plain string replacement with
            // the status name in the current user's culture.
            await Notify(_localizer["Added new knowledge base status type named {0}..."].Value.Replace("{0}", model.Name.GetTranslation(this.User.GetCulture())));

            return JsonSucced();
        }



        [AuthorizePolice(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var status = await apiContext.KnowledgeBasePostStatuses.GetAsync(id);
            var translations = await _translationService.GetLocalizationSettings();

            var model = mapper.Map<KnowledgeBastPostStatusInlineVM>(status);

            // A status that comes back without a name gets a fresh translation set.
            // AddMissingTranslations then adds any available language that an existing name lacks,
            // so the edit form shows every language.
            model.Name ??= new Models.Settings.Translation.TranslationInlineVM(translations.UserAvalaibleLanguages);
            model.Name.AddMissingTranslations(translations.UserAvalaibleLanguages);

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)]
        public async Task<IActionResult> Edit(KnowledgeBastPostStatusInlineVM model)
        {
            if (!ModelState.IsValid) return await JsonNotSucceedEditPartial(model);

            try
            {
                var cmd = mapper.Map<UpdateKnowledgeBasePostStatusCommand>(model);
                // If the posted model has no Id, reading model.Id.Value throws, and the catch
                // below reports that as a model error.
                var response = await apiContext.KnowledgeBasePostStatuses.UpdateAsync(cmd, model.Id.Value);

                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                // Exceptions here go back through the same edit partial helper used for validation
                // failures.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            await Notify(_localizer["Updated knowledge base post status type named {0}..."].Value.Replace("{0}", model.Name.GetTranslation(this.User.GetCulture())));

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses)]
        public async Task<IActionResult> Remove(Guid id)
        {

            // The result is read as an HTTP status: 409 Conflict marks a system status that cannot
            // be removed, and 204 NoContent means it was deleted. Any other code, for example 400,
            // is reported as the status being in use and returns success = false.
            var isDeletedResult = await apiContext.KnowledgeBasePostStatuses.RemoveAsync(id);

            if ((HttpStatusCode)isDeletedResult == HttpStatusCode.Conflict)
            {
                await Notify(_localizer["Cannot remove system status"], Web.ApiClient.Client.ResultMessageLevel.Error);
                return Conflict();
            }
            else if ((HttpStatusCode)isDeletedResult != HttpStatusCode.NoContent)
            {
                // there are related elements
                await Notify(_localizer["Cannot be deleted because used"].Value, Web.ApiClient.Client.ResultMessageLevel.Error);
                return Json(new
                {
                    success = false
                });
            }
            else
            {
                return NoContent();
            }
        }
    }
}
