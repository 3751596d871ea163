/*
 * Serves the console's knowledge base category screens: grid data, tree nodes, writable-category
 * lists, and partial views for create, edit, remove and details. Each action calls the remote API
 * through the shared ApiContext and maps the returned DTOs to KnowledgeBaseCategoryVM with
 * AutoMapper. Create and Edit post back as JSON: on failure they re-render the form with
 * ModelState errors, and on success they send a localized notification. Per-object access is
 * checked through UserConditionalGroupClient before reading categories in GetWritableForPost and
 * Edit.
 */
using AutoMapper;
using DNTCaptcha.Core;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.Settings;
using Pelbefen.Web.DTO.Settings.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Controller for knowledge base categories; it also relies on the mapper, Notify and JSON
    /// helpers of BaseHorizonController.
    /// </summary>
    public class KnowledgeBaseCategoriesController : BaseHorizonController
    {
        IStringLocalizer<KnowledgeBaseCategoriesController> _localizer;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly TranslationService translationService;
        ApiContext _apiContext;

        public KnowledgeBaseCategoriesController(ApiContext apiContext,
            IStringLocalizer<KnowledgeBaseCategoriesController> localizer, 
            IStringLocalizer<SharedResource> sharedLocalizer,
            NotificationService notifficationService,
            TranslationService translationService,
            IMapper mapper)
            :base(apiContext, notifficationService, mapper)
        {
            _localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
            // The same ApiContext also goes to the base class; this field gives the actions here
            // direct access to the API clients.
            _apiContext= apiContext;
        }

        /// <summary>
        /// Loads every category, then ToDataSourceResult applies the grid request's paging, sorting
        /// and filtering in memory to the mapped list.
        /// </summary>
        public async Task<JsonResult> GetAll([DataSourceRequest] DataSourceRequest request)
        {
            var allItems = await _apiContext.KnowledgeBaseCategoryClient.GetAllAsync();
            var allItemsMapped = mapper.Map<List<KnowledgeBaseCategoryVM>>(allItems);
            return Json(allItemsMapped.ToDataSourceResult(request));
        }

        /// <summary>
        /// Returns id/text/disabled objects for the categories of one knowledge base that the user
        /// may write to, or an empty list when the user lacks read access to baseId as a
        /// KnowledgeBasePost object.
        /// </summary>
        public async Task<JsonResult> GetWritableForPost(Guid baseId)
        {
            List<object> result = new();
            // If the check stored in him fails, the categories are never fetched.
            bool him = await _apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.KnowledgeBasePost, baseId, AccessLevel.Read);
            if (!him)
                return Json(result);

            var allCategories = await _apiContext.KnowledgeBaseCategoryClient.GetAllForKnowledgeBaseAsync(baseId);
            var allCategoriesMapped = mapper.Map<List<KnowledgeBaseCategoryVM>>(allCategories);

            foreach (var category in allCategoriesMapped)
            {
                // Write access is checked on each category. One remote access call is made per
                // category, in sequence, so the cost grows with the number of categories.
                bool canWrite =
                        category.Id.HasValue &&
                        await _apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.KnowledgeBaseCategory, category.Id.Value, AccessLevel.Write);

                // Categories with a null Id are skipped, because the && short-circuits before the
                // access call.
                if (canWrite)
                    result.Add(new
                    {
                        id = category.Id.Value,
                        text = category.NameTranslated,
                        disabled = false
                    });
            }

            return Json(result);
        }

        /// <summary>
        /// Builds one level of the category tree: with id null it returns categories whose ParentId
        /// is null (the roots), otherwise the direct children of id.
        /// </summary>
        public async Task<JsonResult> GetNode(Guid? baseId, Guid? id)
        {
            var allCategories = await _apiContext.KnowledgeBaseCategoryClient.GetAllForKnowledgeBaseAsync(baseId);
            var allCategoriesMapped = mapper.Map<List<KnowledgeBaseCategoryVM>>(allCategories);

            // Category entries pass true, false as the last two flags; article entries below pass
            // false, true, which lets the client tell the two kinds apart.
            var result = allCategoriesMapped
                .Where(item => item.ParentId == id)
                .Select(item => new Select2TreeEntry<Guid, string, string, bool, Guid?, bool, bool>(
                    item.Id.Value,
                    item.NameTranslated,
                    item.DescriptionTranslated,
                    item.System,
                    item.ParentId,
                    true,
                    false))
                .ToList();

            var userInterfaceConfig = await _apiContext.Configuration.GetUserInterfaceGeneralConfiguration();

            // Articles are appended only for a concrete category and only when the user-interface
            // setting allows it. Root requests never list articles.
            if (userInterfaceConfig.ShowArticlesInCategories && id.HasValue)
            {
                var allAccAllarticlesDto = await _apiContext.KnowledgeBasePostClient.GetAllForCategory(baseId.GetValueOrDefault(), id.Value);
                // Each article becomes a leaf under id, with its Title as text and an empty
                // description, placed after the child categories.
                result.AddRange(allAccAllarticlesDto.Select(item =>
                new Select2TreeEntry<Guid, string, string, bool, Guid?, bool, bool>(
                    item.Id,
                    item.Title,
                    "",
                    true,
                    id,
                    false,
                    true)
                    ).ToList());
            }
            

            return Json(result);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddKnowledgeBaseCategory)]
        public async Task<IActionResult> Create(Guid knowledgeBaseId, Guid? parentId)
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            KnowledgeBaseCategoryVM model = new(localizationSettings.UserAvalaibleLanguages);
            model.KnowledgeBaseId = knowledgeBaseId;
            model.ParentId = parentId;
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddKnowledgeBaseCategory)]
        public async Task<IActionResult> Create(KnowledgeBaseCategoryVM model)
        {
            if (!ModelState.IsValid)
            {
                // Empty translations are filled only on this invalid path, before the form is
                // shown again.
                model.TryFillEmptyTranslations();
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                var result = await _apiContext.KnowledgeBaseCategoryClient.CreateAsync(mapper.Map<CreateKnowledgeBaseCategoryCommand>(model));
                // Errors in the API result are copied into ModelState, so the second validity
                // check catches rejections from the server side.
                ApplyModelErrors(result);

                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                // On an exception the Create view is rendered here with the exception message as a
                // model-wide error.
                var viewContent = await this.RenderViewAsync("Create", model, true);
                return Json(new { isSuccess = false, html = viewContent });
            }

            // The localized template must keep the literal {0}, because the name is inserted with
            // Replace and not with string.Format.
            await Notify(_localizer["Added new knowledge base category {0}..."].Value.Replace("{0}", model.NameTranslated));
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBaseCategory)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var localizationSettings = await translationService.GetLocalizationSettings();

            var hasReadAccessToBoth = await _apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.KnowledgeBaseCategory, id,
                                                      AccessLevel.Read);

            if (!hasReadAccessToBoth)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            var knowledgeBase = await _apiContext.KnowledgeBaseCategoryClient.GetAsync(id);
            var viewModel = mapper.Map<KnowledgeBaseCategoryVM>(knowledgeBase);
            // Name and Description may come back null. They are created, and missing languages are
            // added, so the form shows an input for every language available to the user.
            viewModel.Name ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            viewModel.Description ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            viewModel.Name.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            viewModel.Description.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);

            return PartialView(viewModel);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBaseCategory)]
        public async Task<IActionResult> Edit(KnowledgeBaseCategoryVM model)
        {
            // Unlike Create, empty translations are filled before validation, so they can affect
            // whether ModelState is valid.
            model.TryFillEmptyTranslations();
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                var dto = mapper.Map<UpdateKnowledgeBaseCategoryCommand>(model);
                // If model.Id is null, .Value throws inside the try, and the catch turns that
                // message into a model error.
                var result = await _apiContext.KnowledgeBaseCategoryClient.UpdateAsync(dto, model.Id.Value);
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

            await Notify(_localizer["Updated knowledge base category named {0}..."].Value.Replace("{0}", model.NameTranslated));
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveKnowledgeBaseCategory)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var deleteResult = await _apiContext.KnowledgeBaseCategoryClient.RemoveAsync(id);

            if (deleteResult.StatusCode == HttpStatusCode.Conflict)
            {
                return Content(_localizer["Cannot remove this category. Exisiting articles:"].Value + deleteResult.Metadata.Messages.FirstOrDefault()?.Message);
            }
            else if (deleteResult.StatusCode != HttpStatusCode.NoContent) return BadRequest();

            return NoContent();
        }

        /// <summary>
        /// Renders the shared knowledge base details partial for one category, wrapping the mapped
        /// view model in KnowledgeBaseDetailsVM.
        /// </summary>
        public async Task<IActionResult> Details(Guid id)
        {
            var knowledgeBase = await _apiContext.KnowledgeBaseCategoryClient.GetAsync(id);
            var viewModel = mapper.Map<KnowledgeBaseCategoryVM>(knowledgeBase);

            return PartialView("~/Views/Partial/KnowledgeBases/DetailsView.cshtml", new KnowledgeBaseDetailsVM(viewModel));
        }
    }
}
