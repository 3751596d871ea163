/*
 * Serves the help-desk issue comment type screens: a grid page, JSON lists, multilingual create
 * and edit dialogs, a list partial, and removal. Every action needs a signed-in user, and most
 * also check a named permission. Names and descriptions are translation objects, and the dialogs
 * are built from the languages that TranslationService reports as available to the user. The posts
 * validate, send a mapped command to apiContext.IssueCommentTypes, and reply with JSON that holds
 * either success or a re-rendered form; only a thrown exception counts as an API failure.
 */
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Shared;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCommentType;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models;
using Microsoft.AspNetCore.Authorization;
using System.Net;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using AutoMapper;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class IssueCommentTypesController : BaseHorizonController
    {
        /// <summary>
        /// Supplies the warning texts shown when a removal is refused.
        /// </summary>
        private IStringLocalizer<IssueCommentTypesController> localizer;
        /// <summary>
        /// Provides the localization settings whose user-available languages decide which
        /// translation fields a form shows.
        /// </summary>
        private readonly TranslationService translationService;

        public IssueCommentTypesController(ApiContext apiContext, IStringLocalizer<IssueCommentTypesController> localizer, TranslationService translationService,
            NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
            this.translationService = translationService;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueCommentTypeList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            IssueCommentTypeGridVM model = new IssueCommentTypeGridVM();
            return GridResult(model, viewDefinitionId);
        }

        [MarkedAsNotSecured("This is not a sensitive data", SecurityRisk.Low)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var serviceDeskDto = await apiContext.IssueCommentTypes.GetAllAsync(Request);
            // The current HTTP request is handed to the API client, and the result is turned into
            // grid rows of IssueCommentTypeVM.
            return Json(serviceDeskDto.ToDataSourceResult<IssueCommentTypeVM>());
		}

        [MarkedAsNotSecured("This is not a sensitive data", SecurityRisk.Low)]
        public async Task<List<IssueCommentTypeDto>> GetAll()
        {
            // Returns the raw DTO list, which MVC serializes as JSON, for callers that need every
            // type without grid paging.
            List<IssueCommentTypeDto> issueCommentTypes = await apiContext.IssueCommentTypes.GetAllAsync();
            return issueCommentTypes;
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddIssueCommentType)]
        public async Task<IActionResult> Create()
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            // The new model is built with one translation slot per language available to the user.
            return PartialView("Create", new IssueCommentTypeVM(localizationSettings.UserAvalaibleLanguages));
        }

        [HttpPost, AuthorizePolice(PermissionCode.PossibilityToAddIssueCommentType)]
        public async Task<ActionResult> Create(IssueCommentTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                string html = await this.RenderViewAsync(nameof(Create), model, true);
                return Json(new { success = false, html = html });
            }

            try
            {
                var creationCommand = mapper.Map<CreateIssueCommentTypeCommand>(model);
                // The result of CreateAsync is not checked, so only an exception leads to the
                // error branch.
                await apiContext.IssueCommentTypes.CreateAsync(creationCommand);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                string html = await this.RenderViewAsync(nameof(Create), model, true);
                return Json(new { success = false, html = html });
            }
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditIssueCommentType)]
        public async Task<ActionResult> Edit(Guid id)
        {
			var localizationSettings = await translationService.GetLocalizationSettings();

			IssueCommentTypeVM model = mapper.Map<IssueCommentTypeVM>(await apiContext.IssueCommentTypes.GetAsync(id));

            // A null Name or Description is replaced with an empty translation object first,
            // because AddMissingTranslations is called on both just below and would fail on null.
            model.Name = model.Name == null ? new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages) : model.Name;
            model.Description = model.Description == null ? new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages) : model.Description;
			// Both fields are brought up to the current language list, so a type saved before a
			// language was added still shows an input for it.
			model.Name.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
			model.Description.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);

			return PartialView("Edit", model);
        }

        [HttpPost, AuthorizePolice(PermissionCode.PossibilityToEditIssueCommentType)]
        public async Task<IActionResult> Edit(IssueCommentTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                string html = await this.RenderViewAsync(nameof(Edit), model, true);
                return Json(new { success = false, html = html });
            }

            try
            {
                var updateCommand = mapper.Map<UpdateIssueCommentTypeCommand>(model);
                // A null Id throws inside the try and is reported as a model error.
                await apiContext.IssueCommentTypes.UpdateAsync(updateCommand, model.Id.Value);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                string html = await this.RenderViewAsync(nameof(Edit), model, true);
                return Json(new { success = false, html = html });
            }
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueCommentTypeList)]
        public IActionResult GetIssueCommentTypesListView()
        {
            // The relative path points at the shared help-desk configuration partial rather than a
            // view in this controller's folder.
            return PartialView("../Partial/HelpdeskConfiguration/IssueCommentTypeWideBlocksListView");
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueCommentType)]
        public async Task<IActionResult> Remove(Guid id)
		{
			var response = await apiContext.IssueCommentTypes.RemoveAsync(id);

            // 409 from the API is reported to the user as an attempt to remove a system comment
            // type.
            if(response == HttpStatusCode.Conflict)
            {
                await Notify(localizer["Cannot remove system comment type"], ResultMessageLevel.Warning);
                return Conflict();
            }
			else if (response != HttpStatusCode.NoContent)
			{
				// Any other non-204 status is treated as the type still being in use; the reply is
				// JSON with success false and a 200 status, not an error code.
				await Notify(localizer["Cannot be deleted because used"].Value, ResultMessageLevel.Warning);
				return Json(new { success = false });
			}

			return NoContent();
		}
	}
}
