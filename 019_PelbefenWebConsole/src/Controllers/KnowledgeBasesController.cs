/*
 * Serves the knowledge-base screens of the web console: the list page, Kendo grid and tree data,
 * the create, edit and remove dialogs, base selection and a details panel. Each action reads or
 * writes through the API client context, then shapes the DTOs into view models with AutoMapper,
 * constructors or anonymous objects and returns a view, partial or JSON. Create and Edit posts
 * validate, map the view model to a command, send it to the API, merge the reply into ModelState,
 * and either re-render the partial or notify and report success. TranslationService supplies the
 * user's available languages so translatable names and descriptions get one entry per language.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class KnowledgeBasesController : BaseHorizonController
    {
        /// <summary>
        /// Kept in addition to what the base constructor receives; some actions read this field and
        /// others read the base class's apiContext.
        /// </summary>
        private ApiContext _apiContext;
        private readonly IStringLocalizer<KnowledgeBasesController> _localizer;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly TranslationService translationService;

        public KnowledgeBasesController(ApiContext apiContext, IStringLocalizer<KnowledgeBasesController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notifficationService, TranslationService translationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
            this._apiContext = apiContext;
            this._localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
        }

        [MarkedAsSecured]
        public async Task<IActionResult> Index(bool? goDirectlyToPosts)
        {
            // Fails with 401 unless the user holds the post-list preview permission.
            if (!User.HasPermission(PermissionCode.AccessToPreviewKnowledgeBasePostList) && !User.HasPermission(PermissionCode.AccessToPreviewKnowledgeBasePostList))
                return Unauthorized();

            var bases = await _apiContext.KnowledgeBaseClient.GetAllAsync();

            // Shortcut used only with exactly one base and goDirectlyToPosts true: a base with a
            // non-empty Link sends the browser there, otherwise to its post list. With two or more
            // bases, or a null or false flag, the normal view is shown.
            if (bases.Count == 1 && goDirectlyToPosts.HasValue && goDirectlyToPosts.Value)
            {
                var kbDTO = bases.FirstOrDefault();

                if (!string.IsNullOrEmpty(kbDTO.Link))
                {
                    return Redirect(kbDTO.Link);
                }
                else
                {
                    return Redirect($"/KnowledgeBasePosts?knowledgeBaseId={kbDTO.Id}");
                }
            }

            return View();
        }

        [MarkedAsSecured]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            var bases = await _apiContext.KnowledgeBaseClient.GetAllAsync();
            // Each DTO is wrapped with the user's available languages so the grid row carries one
            // translation slot per language.
            var basesVM = bases.Select(x => new KnowledgeBaseVM(x, localizationSettings.UserAvalaibleLanguages)).ToList();
            return Json(basesVM.ToDataSourceResult(request));
        }

        [MarkedAsSecured]
        public async Task<JsonResult> AllWithCategories(Guid? id)
        {
            // Feeds a lazily loaded tree where base ids and category ids share one Guid parameter.
            // A null id returns the root level, the bases, each marked as expandable.
            if (!id.HasValue)
            {
                List<KnowledgeBaseDto> bases = await _apiContext.KnowledgeBaseClient.GetAllAsync();
                return Json(bases.Select(x => new
                {
                    x.Id,
                    x.Name,
                    x.NameTranslated,
                    hasChildren = true
                }));
            }
            else
            {
                List<KnowledgeBaseCategoryDto> categoryDTOs = await _apiContext.KnowledgeBaseCategoryClient.GetAllAsync();
                // For a given id, returns categories whose parent is that id, plus top-level
                // categories (no parent) that belong to a base with that id. Example: base B has
                // top-level category C1, and C2 sits under C1; a call with B returns C1, and a
                // call with C1 returns C2.
                var knowledgeBaseCategoryDTOs = categoryDTOs.Where(x => x.ParentId == id || (!x.ParentId.HasValue && (id.HasValue && x.KnowledgeBaseId == id.Value))).ToList();

                return Json(knowledgeBaseCategoryDTOs.Select(x => new
                {
                    x.Id,
                    x.Name,
                    x.NameTranslated,
                    hasChildren = categoryDTOs.Any(y => y.ParentId == x.Id)
                }));
            }
        }

        [MarkedAsSecured]
        public async Task<JsonResult> AllWithLastPost([DataSourceRequest] DataSourceRequest request)
        {
            var latestPosts = await _apiContext.KnowledgeBasePostClient.GetLatestPostsInBasesAsync();
            var knowledgeBasePostsDTOs = latestPosts.Content.AsQueryable();

            var bases = await _apiContext.KnowledgeBaseClient.GetAllAsync();

            // The bases are paged, sorted and filtered by the grid request first, so only the rows
            // on the current page get a last post attached.
            DataSourceResult basesPaged = bases.ToDataSourceResult(request);
            var data = new DataSourceResult
            {
                Data = ((IEnumerable<KnowledgeBaseDto>)basesPaged.Data).Select(baseDTO => new
                {
                    baseDTO.Id,
                    baseDTO.Name,
                    baseDTO.NameTranslated,
                    baseDTO.Description,
                    baseDTO.DescriptionTranslated,
                    baseDTO.Color,
                    baseDTO.Link,
                    baseDTO.System,
                    LastPost = knowledgeBasePostsDTOs.Where(postDTO => postDTO.KnowledgeBaseId == baseDTO.Id).OrderByDescending(postDTO => postDTO.CreatedDate).FirstOrDefault()
                }).ToList()
            };

            return Json(data);
        }

        [MarkedAsSecured]
        public async Task<List<KnowledgeBaseVM>> GetAll()
        {
            List<KnowledgeBaseDto> DTOs = await this.apiContext.KnowledgeBaseClient.GetAllAsync();
            // Returned as the action result itself, so the framework serializes the list directly.
            return mapper.Map<List<KnowledgeBaseVM>>(DTOs);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddKnowledgeBasePost)]
        public async Task<IActionResult> Create()
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            // A blank view model seeded with the available languages, giving the form one input
            // per language.
            return PartialView(new KnowledgeBaseVM(localizationSettings.UserAvalaibleLanguages));
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddKnowledgeBasePost)]
        public async Task<IActionResult> Create(KnowledgeBaseVM model)
        {
            if (!this.ModelState.IsValid)
            {
                // On a failed first validation, empty translations are filled before the form is
                // rendered back.
                model.TryFillEmptyTranslations();
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                var command = mapper.Map<Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands.CreateKnowledgeBaseCommand>(model);
                var repsponse = await this.apiContext.KnowledgeBaseClient.CreateAsync(command);
                // ModelState is checked again after this call, so any error it records from the
                // API reply returns the form instead of success.
                ApplyModelErrors(repsponse);

                if (!this.ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                // Renders the Create view to a string and sends it inside the JSON, so the dialog
                // can replace its content and show the exception text.
                var htmlPartial = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, html = htmlPartial });
            }

            // The localized message has its {0} placeholder swapped for the name in the current
            // user's culture.
            await this.Notify(_localizer["Added new knowledge base named {0}..."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));
            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBasePost)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var localizationSettings = await translationService.GetLocalizationSettings();

            // Write access is checked on this specific object before any data is loaded; without
            // it the user gets an error notice and a 403.
            var hasAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.KnowledgeBasePost, id, AccessLevel.Write);
            if (!hasAccess)
            {
                await Notify(sharedLocalizer[$"Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            KnowledgeBaseDto DTO = await apiContext.KnowledgeBaseClient.GetAsync(id);
            var model = this.mapper.Map<KnowledgeBaseVM>(DTO);

            // A base saved without a name or description gets an empty translation set, and
            // languages added to the settings after saving get blank entries, so the form always
            // shows every available language.
            model.Name ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            model.Description ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            model.Name.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            model.Description.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditKnowledgeBasePost)]
        public async Task<IActionResult> Edit(KnowledgeBaseVM model)
        {
            // The same write-access check repeats on the post, because the posted id can differ
            // from the one the form was opened with.
            var hasAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.KnowledgeBasePost, model.Id, AccessLevel.Write);
            if (!hasAccess)
            {
                await Notify(sharedLocalizer[$"Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // Here empty translations are filled before validation, so the check sees the filled
            // values.
            model.TryFillEmptyTranslations();
            if (!this.ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                var command = mapper.Map<Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands.UpdateKnowledgeBaseCommand>(model);
                // The update goes to the id carried in the model, which is the one the access
                // check used.
                var repsponse = await this.apiContext.KnowledgeBaseClient.UpdateAsync(command, model.Id);
                ApplyModelErrors(repsponse);

                if (!this.ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);
                // Unlike Create, an exception here re-renders through the edit helper instead of
                // building the JSON by hand.
                return await JsonNotSucceedEditPartial(model);
            }

            await this.Notify(_localizer["Updated knowledge base named {0}..."].Value.Replace("{0}", model.Name.GetTranslation(User.GetCulture())));
            return JsonSucced();
        }

        [MarkedAsSecured]
        public async Task<IActionResult> GetRemovalSummary(Guid id)
        {
            var categories = await this._apiContext.KnowledgeBaseCategoryClient.GetAllForKnowledgeBaseAsync(id);
            List<KnowledgeBasePostSummaryDto> articles = [];
            // One API call per category; a base with many categories makes as many requests.
            foreach (var category in categories)
            {
                articles.AddRange(await this._apiContext.KnowledgeBasePostClient.GetAllForCategory(id, category.Id));
            }
            return Json(new
            {
                success = true,
                categoryCount = categories.Count,
                postCount = articles.DistinctBy(x => x.Id).Count()
            });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveKnowledgeBase)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var removeResponse = await this.apiContext.KnowledgeBaseClient.RemoveAsync(id);

            // The client's reply is read as an HTTP status; any code other than 204 becomes a
            // plain 400 with no message.
            if ((System.Net.HttpStatusCode)removeResponse != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [MarkedAsSecured]
        public IActionResult Select()
        {
            // Starts the selection dialog with an empty model.
            return PartialView("Select", new SelectKnowledgeBaseVM());
        }
        [HttpPost]
        [MarkedAsSecured]
        public async Task<IActionResult> Select(SelectKnowledgeBaseVM model)
        {
            if (!this.ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("Select", model);
            }

            // A valid selection returns only the chosen base id for the calling page to use.
            return Json(new { success = true, model.KnowledgeBaseId });
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewKnowledgeBasePostList)]
        public async Task<IActionResult> Details(Guid id)
        {
            var DTO = await this.apiContext.KnowledgeBaseClient.GetAsync(id);
            var model = this.mapper.Map<KnowledgeBaseVM>(DTO);
            // Uses the full view path, so this partial is found regardless of the controller's
            // view folder.
            return PartialView("~/Views/Partial/KnowledgeBases/DetailsView.cshtml", new KnowledgeBaseDetailsVM(model));
        }
    }
}
