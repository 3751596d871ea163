/*
 * Manages issue statuses for the console by calling the issue-status API, mapping the results into
 * view models and returning them as Kendo grid data, partial views or JSON. The create and edit
 * POST handlers share one path. They validate the form, map it to a command, send it to the API
 * and copy any API errors into ModelState. They then answer with either a success JSON or the
 * re-rendered form. Remove turns the API's status code into a notification and a matching HTTP
 * result.
 */
using Pelbefen.Web.ApiClient;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.IssueStatus;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands;
using Pelbefen.Web.ApiClient.Client;
using SixLabors.ImageSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The base class supplies apiContext and mapper, because the constructor passes them there and
    /// they are not declared here.
    /// </summary>
    public class IssueStatusesController : BaseHorizonController
    {
        private readonly TranslationService translationService;
        /// <summary>
        /// Holds the notification texts, looked up by English key phrases; a %name% placeholder in
        /// a text is replaced after the lookup.
        /// </summary>
        IStringLocalizer<IssueStatusesController> localizer;

        public IssueStatusesController(ApiContext apiContext,
            IStringLocalizer<IssueStatusesController> localizer,
            TranslationService translationService,
            NotificationService notificationService,
            AutoMapper.IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.translationService = translationService;
        }

        [AuthorizePolice(PermissionCode.FullAccessToIssueStatuses)]
        public IActionResult Index()
        {
            return View();
        }

        [AuthorizePolice(PermissionCode.FullAccessToIssueStatuses)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? issueTypeId, Guid? issueCategoryId = null, bool? availableForComment = null)
        {
            // Null filters are passed straight to the API. The whole returned list is mapped, and
            // ToDataSourceResult then pages, sorts and filters it in memory.
            var dtos = await apiContext.IssueStatuses.GetAllAsync(issueTypeId, issueCategoryId, availableForComment);
            var models = mapper.Map<List<IssueStatusVM>>(dtos);
            return Json(models.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured("This is not a sensitive data", SecurityRisk.Low)]
        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request
            , Guid? issueTypeId
            , Guid? issueCategoryId = null
            , bool? availableForComment = null
            , bool isClosing = false)
        {
            // The current Request is forwarded with the filters, and each returned DTO is mapped
            // to IssueStatusListVM as the result is projected.
            var result = await apiContext.IssueStatuses.GetAllForListAsync(Request, issueTypeId, issueCategoryId, availableForComment, isClosing);
            return Json(result.ToDataSourceResult(dto => mapper.Map<Models.HelpDesk.IssueStatus.IssueStatusListVM>(dto)));
        }
        [MarkedAsNotSecured("This is not a sensiive data", SecurityRisk.Low)]
        public async Task<JsonResult> IsClosingStatus(Guid? issueStatusId)
        {
            // A null id or Guid.Empty answers false without any API call.
            if (!issueStatusId.HasValue || issueStatusId.Value == default)
            {
                return Json(false);
            }

            var status = await apiContext.IssueStatuses.GetAsync(issueStatusId.Value);
            return Json(status.IsClosing);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddIssueStatus)]
        public async Task<IActionResult> Create()
        {
            var localization = await translationService.GetLocalizationSettings();

            // The new model is seeded with the user's available languages, so the form shows one
            // name entry per language.
            return PartialView(new IssueStatusVM(localization.UserAvalaibleLanguages));
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddIssueStatus)]
        public async Task<IActionResult> Create(IssueStatusVM model)
        {
            // A form that fails binding validation is re-rendered with its errors before anything
            // reaches the API.
            if (!ModelState.IsValid) return await JsonNotSucceedCreatePartial(model);

            try
            {
                var cmd = mapper.Map<CreateIssueStatusCommand>(model);
                // Pure white counts as no colour, so #FFFFFF is sent as a null Color. Edit turns a
                // null colour back into #FFFFFF, which keeps the round trip consistent. A value
                // that ParseHex rejects throws, and the catch below shows the message on the form.
                if (Color.White == Color.ParseHex(model.Color))
                {
                    cmd.Color = null; // default color, not set
                }

                var result = await apiContext.IssueStatuses.CreateAsync(cmd);
                // Errors reported by the API go into ModelState, so the next IsValid check catches
                // rejections made on the server.
                ApplyModelErrors(result);

                if (!ModelState.IsValid) return await JsonNotSucceedCreatePartial(model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                // The Create view is rendered to a string and returned in the JSON html field, so
                // the client can swap the form in place.
                var rendered = await this.RenderViewAsync(nameof(Create), model, true);
                return Json(new { success = false, html = rendered });
            }

            // This is reached only on success, and the status name is shown in the current user's
            // culture.
            await Notify(localizer["Added new issue status named %name%..."].Value.Replace("%name%", model.Name.GetTranslation(User.GetCulture())), ResultMessageLevel.Success);
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditIssueStatus)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var status = await apiContext.IssueStatuses.GetAsync(id);
            var localization = await translationService.GetLocalizationSettings();

            var model = mapper.Map<IssueStatusVM>(status);
            // A status with no name gets an empty one, and every available language then gets an
            // entry. Languages added after the status was created therefore still get an input.
            model.Name ??= new(localization.UserAvalaibleLanguages);
            model.Name.AddMissingTranslations(localization.UserAvalaibleLanguages);
            model.Color ??= "#FFFFFF";

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueStatus)]
        public async Task<IActionResult> Edit(IssueStatusVM model)
        {
            if (!ModelState.IsValid) return await JsonNotSucceedEditPartial(model);

            try
            {
                var cmd = mapper.Map<UpdateIssueStatusCommand>(model);
                if (Color.White == Color.ParseHex(model.Color))
                {
                    cmd.Color = null; // default color, not set
                }

                // The status to update is taken from the posted model's Id.
                var result = await apiContext.IssueStatuses.UpdateAsync(cmd, model.Id.Value);

                ApplyModelErrors(result);

                if (!ModelState.IsValid) return await JsonNotSucceedEditPartial(model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            await Notify(localizer["Updated issue status named %name%..."].Value.Replace("%name%", model.Name.GetTranslation(User.GetCulture())), ResultMessageLevel.Success);
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.FullAccessToIssueStatuses)]
        public IActionResult GetIssueStatusesListView()
        {
            // The path is relative, pointing to a shared partial under the Partial folder.
            return PartialView("../Partial/HelpdeskConfiguration/IssueStatusWideBlocksListView");
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueStatus)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.IssueStatuses.RemoveAsync(id);

            // The API result is read as an HTTP status. 409 means a system status, which gets a
            // Conflict result. Any other code except 204 is reported as "in use" with a JSON
            // failure.
            if ((HttpStatusCode)result == HttpStatusCode.Conflict)
            {
                await Notify(localizer["Cannot remove system status"], ResultMessageLevel.Error);
                return Conflict();
            }
            else if ((HttpStatusCode)result != HttpStatusCode.NoContent)
            {
                await Notify(localizer["Cannot be deleted because used"].Value, ResultMessageLevel.Error);
                return Json(new { success = false });
            }

            return NoContent();
        }
    }
}
