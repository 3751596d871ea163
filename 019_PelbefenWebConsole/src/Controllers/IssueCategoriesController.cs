/*
 * Serves the MVC console pages and JSON endpoints for issue categories, which form a tree linked
 * by ParentId and may be tied to an issue type. Each action calls the IssueCategories API client
 * through apiContext, converts the returned DTOs to view models with the mapper or anonymous
 * objects, and returns a view, a partial view or JSON for Kendo tree, grid or drop-down widgets.
 * Create and Edit use a GET/POST pair. The GET builds the form model, including translation slots
 * for the user's languages. The POST maps the form to a command, sends it, and on failure returns
 * the re-rendered form HTML inside JSON.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    public class IssueCategoriesController : FileUploadController
    {
        /// <summary>
        /// Localizer used for the success and warning notification texts sent by Create, Edit and
        /// Remove.
        /// </summary>
        private IStringLocalizer<IssueCategoriesController> _localizer;
        /// <summary>
        /// Supplies the localization settings whose UserAvalaibleLanguages decide which translation
        /// entries the Create and Edit forms carry.
        /// </summary>
        private readonly Web.Console.Services.TranslationService translationService;

        public IssueCategoriesController(ApiContext apiContext, IStringLocalizer<IssueCategoriesController> localizer,
            TranslationService translationService, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper, null)
        {
            // Only the localizer and translation service are kept here; the API context,
            // notification service and mapper go to the base class and are used below through its
            // apiContext, mapper and Notify members.
            _localizer = localizer;
            this.translationService = translationService;
        }

        /// <summary>
        ///     GET: /IssueCategories/
        ///     Get main VIEW for IssueCategories Index
        /// </summary>
        /// <returns> object of type Task&lt;IActionResult>. </returns>
        [AuthorizePolice(PermissionCode.FullAccessToIssueCategories)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Deffered is set on the grid model before it goes to the view; the grid rows
            // themselves come from the JSON actions below, not from this model.
            var model = new IssueCategoryDetailsVM
            {
                Grid = new IssueCategoryGridVM
                {
                    Deffered = true,
                },
            };

            await InitializedGridReport(model.Grid);
                
            return View(model);
        }

        /// <summary>
        ///     Gets the asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="issueTypeId"></param>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? issueTypeId)
        {
            // WithIssueTypes asks the client to include each category's issue type, and
            // issueTypeId narrows the list when it is given.
            var categories = await apiContext.IssueCategories.WithIssueTypes()
                .GetAllAsync(issueTypeId);
            var models = mapper.Map<List<IssueCategoryVM>>(categories);

            // Kendo builds the hierarchy from the flat list using the Id and ParentId selectors,
            // so a category whose parent is absent from the list cannot be attached under that
            // parent.
            return Json(models.ToTreeDataSourceResult(request, e => e.Id, e => e.ParentId, e => e));
        }

        /// <summary>
        ///     Gets the asynchronous.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="issueTypeId"></param>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request, Guid? issueTypeId)
        {
            var categories = await apiContext.IssueCategories.GetAllForGridAsync(issueTypeId);
            // Rows are wrapped in IssueCategoryInlineVM directly instead of going through the
            // mapper, then shaped into a tree the same way as in All.
            var models = categories.Select(x => new IssueCategoryInlineVM(x));

            return Json(models.ToTreeDataSourceResult(request, e => e.Id, e => e.ParentId, e => e));
        }

        /// <summary>
        ///     Gets all for filter.
        /// </summary>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        public async Task<JsonResult> GetAllForFilter()
        {
            var categories = await apiContext.IssueCategories.GetAllAsync();
            var models = mapper.Map<List<IssueCategoryVM>>(categories);
            // The converter takes the flat list and produces the nested item shape used by a
            // drop-down tree filter.
            var converter = new DropDownTreeItemModelConverter();
            // Cast throws InvalidCastException unless every IssueCategoryVM implements
            // IDropDownTreeItemModel.
            var converted = converter.Convert(models.Cast<IDropDownTreeItemModel>().ToList());
            return Json(converted);
        }

        /// <summary>
        ///     Gets all.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="issueTypeId"></param>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> GetAll([DataSourceRequest] DataSourceRequest request, Guid? issueTypeId)
        {
            var roles = await apiContext.IssueCategories.GetAllAsync(issueTypeId);
            var models = mapper.Map<List<IssueCategoryVM>>(roles);

            // Returns a flat, pageable and sortable result with no tree shaping.
            return Json(models.ToDataSourceResult(request));
        }

        /// <summary>
        ///     Gets the node.
        /// </summary>
        /// <param name="id">  The identifier.</param>
        /// <param name="issueTypeId"></param>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> GetNode(Guid? id, Guid? issueTypeId)
        {
            // The API call returns only the children of id, or the top level when id is null, so
            // the client loads the tree one level at a time.
            var allcategories = await apiContext.IssueCategories.GetAllForParentAsync(issueTypeId, id);
            var model = allcategories.Select(c => new
                {
                    c.Id,
                    c.FullPathName,
                    Title = issueTypeId.HasValue ? c.NameTranslated : c.NameTranslated + " [" + c.IssueType?.Name?.GetText(this.User.GetCulture()) + "]",
                    c.HasChilderen,
                }).ToList();

            return Json(model);
        }

        /// <summary>
        ///     Gets the node.
        /// </summary>
        /// <param name="request">    The request.</param>
        /// <param name="id">         The identifier.</param>
        /// <param name="nameFilter"> The name filter.</param>
        /// <param name="issueTypeId"></param>
        /// <param name="flatList"></param>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> GetNodeRead([DataSourceRequest] DataSourceRequest request, Guid? id, string? nameFilter, Guid? issueTypeId, List<Guid>? issueTypeIds = null, bool flatList = false)
        {
            // The API is asked for categories with their tags and with the type and name filters
            // applied, and the name filter is applied again locally below.
            var allcategories = await apiContext.IssueCategories.WithTags().GetAllAsync(issueTypeId, nameFilter, issueTypeIds);

            var categories = new List<Web.DTO.HelpDesk.IssueCategory.IssueCategoryDto>();
            if (nameFilter != null)
            {
                // The filter text is split on single spaces, and a category is kept only if every
                // word appears in its translated name, translated description or tags, compared in
                // upper case.
                var filters = nameFilter.Split(' ');
                // For example, "vpn access" keeps a category named "VPN" whose description
                // contains "access", but drops one that contains only "vpn".
                categories = allcategories.Where(x => filters.All(y => x.NameTranslated.ToUpper().Contains(y.ToUpper()) || (x.Description != null && x.DescriptionTranslated.ToUpper().Contains(y.ToUpper())) || x.Tags.ToUpper().Contains(y.ToUpper()))).ToList();
            }
            else
            {
                // Without a name filter, the categories whose parent is not in the loaded set have
                // their ParentId cleared, so they are shown as roots instead of disappearing from
                // the tree.
                foreach (var cat in allcategories.Where(x => x.ParentId != null))
                {
                    // For example, if the type filter loads B, whose parent A has a different
                    // type, B.ParentId becomes null and B appears at the top level when id is
                    // null.
                    var exists = allcategories.Any(x => x.Id == cat.ParentId);
                    if (!exists)
                    {
                        // The DTO in allcategories is changed in place, which also changes the
                        // HasChilds check below.
                        cat.ParentId = null;
                    }
                }

                // Only the direct children of id are kept, so each request returns one level of
                // the tree.
                categories = allcategories
                    .Where(c => c.ParentId == id).ToList();
            }

            var models = mapper.Map<List<IssueCategoryVM>>(categories);
            // In filter mode with no id every match is kept, so nested matches are returned flat.
            // Otherwise only the categories whose parent equals id are kept.
            var data = models.Where(c => (nameFilter != null && id == null) || c.ParentId == id).Select(c => new
            {
                c.Id,
                Title = c.Name,
                TitleTranslated = c.NameTranslated,
                Description = c.DescriptionTranslated ?? "",
                DescriptionTranslated = c.DescriptionTranslated ?? "",
                c.IconId,
                c.Icon,
                c.RedirectLinkURL,
                Remedy = c.AnnouncementId,
                HasChilds = allcategories.Any(x => x.ParentId == c.Id)
            }).ToList().Where(x => x.Id != id).ToList();
            // A flatList caller gets a plain JSON array without Kendo paging or sorting.
            if (flatList)
                return Json(data);

            return Json(data.ToDataSourceResult(request));
        }

        /// <summary>
        ///     Gets the node.
        /// </summary>
        /// <param name="request">    The request.</param>
        /// <param name="id">         The identifier.</param>
        /// <param name="issueTypeId"></param>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> GetNodeFlatHierarchy([DataSourceRequest] DataSourceRequest request, Guid? id, Guid? issueTypeId)
        {
            // Loads all categories for the type at once and then returns only the children of id.
            var categories = await apiContext.IssueCategories.GetAllAsync(issueTypeId);
            var models = mapper.Map<List<IssueCategoryVM>>(categories);

            var data = models.Where(c => c.ParentId == id).Select(c => new
                {
                    c.Id,
                    c.Name,
                    HasChilds = categories.Any(x => x.ParentId == c.Id),
                }).ToList();

            return Json(data.ToDataSourceResult(request));
        }

        /// <summary>
        ///     Gets the tree.
        /// </summary>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> GetTree(Guid? issueTypeId)
        {
            // Builds the whole tree in one response, with issue types included so that names can
            // carry the type suffix.
            var categories = await apiContext.IssueCategories.WithIssueTypes().GetAllAsync(issueTypeId);
            var responce = new List<object>();

            // Roots are the categories with no parent, taken in OrderIndex order, and each one
            // collects its subtree recursively through GetChildren.
            foreach (IssueCategoryDto cat in categories.Where(x => (x.ParentId == null)).OrderBy(x=>x.OrderIndex))
            {
                List<object> children = GetChildren(cat.Id, categories);
                responce.Add(new
                {
                    MultiIssueType = cat.IssueTypeId == null,
                    cat.Id,
                    Name = (cat.IssueTypeId != null ? cat.NameTranslated + " [" + cat.IssueType?.Name?.GetText(this.User.GetCulture()) + "]" : cat.NameTranslated),
                    HasChildren = children.Any(),
                    Children = children,
                });
            }

            return Json(responce);
        }

        /// <summary>
        /// Recursively builds the child nodes of parentId, ordered by OrderIndex, with each child
        /// carrying its own nested Children list and HasChildren flag.
        /// </summary>
        private List<object> GetChildren(Guid parentId, List<IssueCategoryDto> categories)
        {
            List<object> children = new();
            // If some category has parentId as its parent, those categories are the children. If
            // none does, the list instead holds the root categories whose IssueTypeId equals
            // parentId.
            List<IssueCategoryDto> relevant = (categories.Any(x => x.ParentId == parentId)) ? categories.Where(x => x.ParentId == parentId).ToList() : (categories.Where(x => x.IssueTypeId == parentId && x.ParentId == null)).ToList();

            foreach (IssueCategoryDto cat in relevant.OrderBy(x => x.OrderIndex))
            {
                // Recursion stops when the lookup above returns an empty list. Each level scans
                // the full list, so the cost grows with depth times list size.
                List<object> subChildren = GetChildren(cat.Id, categories);
                children.Add(new
                {
                    MultiIssueType = cat.IssueTypeId == null,
                    cat.Id,
                    Name = (cat.IssueTypeId != null ? cat.NameTranslated + " [" + cat.IssueType?.Name?.GetText(this.User.GetCulture()) + "]" : cat.NameTranslated),
                    cat.FullPathName,
                    HasChildren = subChildren.Any(),
                    Children = subChildren
                });
            }

            return children;
        }

        /// <summary>
        ///     GET: /IssueCategories/Create
        ///     Get CREATE VIEW for IssueCategories
        /// </summary>
        /// <returns> object of type Task&lt;IActionResult>. </returns>
        [AuthorizePolice(PermissionCode.PossibilityToAddIssueCategory)]
        public async Task<IActionResult> Create(Guid? parentId, Guid? issueTypeId)
        {
            // The localization settings decide which languages the new category's translation
            // entries start with.
            var config = await translationService.GetLocalizationSettings();

            var model = new IssueCategoryFormVM()
            {
                IssueCategory = new IssueCategoryVM(config.UserAvalaibleLanguages)
                {
                    ParentId = parentId,
                    IssueTypeId = issueTypeId,
                },
                ImageUpload = new ImageUploadVM("IssueCategories", this.User.GetDralaDexId().Value, Models.ImageContainerSize.Small),
            };

            return PartialView(model);
        }


        /// <summary>
        ///     Create service issue category
        /// </summary>
        /// <param name="model"> Create issue category model </param>
        /// <returns> object of type Task&lt;IActionResult>. </returns>
        [AuthorizePolice(PermissionCode.PossibilityToAddIssueCategory)]
        [HttpPost]
        public async Task<IActionResult> Create(IssueCategoryFormVM model)
        {
            // An invalid form is sent back as re-rendered HTML inside JSON, so the client can swap
            // the form in place. Empty translations are filled first so the form shows every entry
            // again.
            if (!ModelState.IsValid)
            {
                model.IssueCategory.TryFillEmptyTranslations();
                var html = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, Html = html });
            }

            try
            {
                // Builds the create command from the form's category, then adds the uploaded
                // icon's file id.
                var category = mapper.Map<Web.DTO.HelpDesk.IssueCategory.Commands.CreateIssueCategoryCommand>(model.IssueCategory);
                category.IconFileResourceId = model.ImageUpload.ImageId;
                if (model.IssueCategory.AllowedKnowledgeBaseIds != null)
                {
                    // The picker returns knowledge base ids and knowledge base category ids in one
                    // list, and they are told apart by checking each id against all knowledge
                    // bases.
                    var selectedIds = model.IssueCategory.AllowedKnowledgeBaseIds;
                    var knowlegeBases = await apiContext.KnowledgeBaseClient.GetAllAsync();
                    var knowlegeBaseIds = knowlegeBases.Select(x => x.Id).ToList();
                    // For example, if A and B are selected and the only knowledge base id is A,
                    // then ConnectedKnowledgeBaseIds is [A] and ConnectedKnowledgeBaseCategoryIds
                    // is [B].
                    category.ConnectedKnowledgeBaseCategoryIds = selectedIds.Where(x => !knowlegeBaseIds.Any(y => y == x)).ToList();
                    category.ConnectedKnowledgeBaseIds = selectedIds.Where(x => knowlegeBaseIds.Any(y => y == x)).ToList();
                    category.CustomPriorityIds = model.IssueCategory.CustomPriorityIds;
                    category.CustomStatusIds = model.IssueCategory.CustomStatusIds;
                    category.TagIds = model.IssueCategory.TagIds;
                    category.AnnouncementId = model.IssueCategory.AnnouncementId;
                    category.SystemCategoryCode = model.IssueCategory.SystemCategoryCode.ToGuidOrNull();
                }

                var response = await apiContext.IssueCategories.CreateAsync(category);
                // Errors from the API response are copied into ModelState, so the check below also
                // catches failures reported by the server.
                ApplyModelErrors(response);
                if (!ModelState.IsValid)
                {
                    var html = await this.RenderViewAsync("Create", model, true);
                    return Json(new { success = false, Html = html });
                }

            }
            catch (Exception ex)
            {
                // Any exception becomes a form-level model error, so the user sees its message in
                // the re-rendered form instead of an error page.
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, Html = html });
            }

            // The localized text has its %name% placeholder replaced with the category's
            // translated name.
            await Notify(this._localizer["Added new category named %name%..."].Value.Replace("%name%", model.IssueCategory.NameTranslated));
            return Json(new { success = true });
        }


        /// <summary>
        ///     GET: /IssueCategories/Edit/5
        ///     Get EDIT VIEW for IssueCategories
        /// </summary>
        /// <param name="id">  The identifier.</param>
        /// <returns> object of type Task&lt;IActionResult>. </returns>
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueCategory)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // WithRelations loads the category's links to knowledge bases, priorities, statuses,
            // tags and configuration items, which are spread into the form's id lists below.
            var category = await this.apiContext.IssueCategories.WithRelations().GetAsync(id);

            var config = await translationService.GetLocalizationSettings();
            var model = new IssueCategoryFormVM()
            {
                IssueCategory = mapper.Map<IssueCategoryVM>(category),
                ImageUpload = new ImageUploadVM(category.IconFileResourceId, "IssueCategories", this.User.GetDralaDexId().Value, Models.ImageContainerSize.Small),
            };

            // Name and Description are created if the mapping left them null, so
            // AddMissingTranslations below always has an object to work on.
            model.IssueCategory.Name ??= new Models.Settings.Translation.TranslationInlineVM(config.UserAvalaibleLanguages);
            model.IssueCategory.Description ??= new Models.Settings.Translation.TranslationInlineVM(config.UserAvalaibleLanguages);

            // Adds entries for languages the user may use that the stored category has no
            // translation for.
            model.IssueCategory.Name.AddMissingTranslations(config.UserAvalaibleLanguages);
            model.IssueCategory.Description.AddMissingTranslations(config.UserAvalaibleLanguages);

            // AllowedKnowledgeBaseIds is rebuilt from the relations, holding knowledge base ids
            // and knowledge base category ids in one list, as the POST action expects.
            model.IssueCategory.AllowedKnowledgeBaseIds = new List<Guid>();
            if ((category.Relations != null))
            {
                foreach (var r in category.Relations)
                {
                    // Each relation adds exactly one id, from the first field that has a value, in
                    // this order: knowledge base, knowledge base category, priority, status, tag,
                    // configuration item. A relation that sets both KnowledgeBaseId and TagId is
                    // added only as a knowledge base.
                    if (r.KnowledgeBaseId.HasValue)
                    {
                        model.IssueCategory.AllowedKnowledgeBaseIds.Add(r.KnowledgeBaseId.Value);
                    }
                    else if (r.KnowledgeBaseCategoryId.HasValue)
                    {
                        model.IssueCategory.AllowedKnowledgeBaseIds.Add(r.KnowledgeBaseCategoryId.Value);
                    }
                    else if (r.IssuePriorityId.HasValue)
                    {
                        model.IssueCategory.CustomPriorityIds.Add(r.IssuePriorityId.Value);
                    }
                    else if (r.IssueStatusId.HasValue)
                    {
                        model.IssueCategory.CustomStatusIds.Add(r.IssueStatusId.Value);
                    }
                    else if (r.TagId.HasValue)
                    {
                        model.IssueCategory.TagIds.Add(r.TagId.Value);
                    }
                    else if (r.ConfigurationItemId.HasValue)
                    {
                        model.IssueCategory.ConfigurationItemIds.Add(r.ConfigurationItemId.Value);
                    }
                }
            }

            return PartialView(model);
        }


        /// <summary>
        ///     Edit the specified service issue category.
        /// </summary>
        /// <param name="model"> The model.</param>
        /// <returns> object of type Task&lt;IActionResult>. </returns>
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueCategory)]
        [HttpPost]
        public async Task<IActionResult> Edit(IssueCategoryFormVM model)
        {
            // Unlike Create, empty translations are filled before validation, so the command is
            // also built from the filled model.
            model.IssueCategory.TryFillEmptyTranslations();
            if (!ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, Html = html });
            }

            try
            {
                // Same mapping as Create, but with an update command that also carries the
                // configuration item ids.
                var category = mapper.Map<Web.DTO.HelpDesk.IssueCategory.Commands.UpdateIssueCategoryCommand>(model.IssueCategory);
                category.IconFileResourceId = model.ImageUpload.ImageId;

                if (model.IssueCategory.AllowedKnowledgeBaseIds != null)
                {
                    var selectedIds = model.IssueCategory.AllowedKnowledgeBaseIds;
                    var knowlegeBases = await apiContext.KnowledgeBaseClient.GetAllAsync();
                    var knowlegeBaseIds = knowlegeBases.Select(x => x.Id).ToList();
                    category.ConnectedKnowledgeBaseCategoryIds = selectedIds.Where(x => !knowlegeBaseIds.Any(y => y == x)).ToList();
                    category.ConnectedKnowledgeBaseIds = selectedIds.Where(x => knowlegeBaseIds.Any(y => y == x)).ToList();
                    category.CustomPriorityIds = model.IssueCategory.CustomPriorityIds;
                    category.CustomStatusIds = model.IssueCategory.CustomStatusIds;
                    category.TagIds = model.IssueCategory.TagIds;
                    category.ConfigurationItemIds = model.IssueCategory.ConfigurationItemIds;
                    category.AnnouncementId = model.IssueCategory.AnnouncementId;
                    category.SystemCategoryCode = model.IssueCategory.SystemCategoryCode.ToGuidOrNull();
                }

                // Id.Value throws if the posted form has no category id.
                var response = await apiContext.IssueCategories.UpdateAsync(category, model.IssueCategory.Id.Value);
                ApplyModelErrors(response);
                // Success here is decided by the response's IsSuccess flag. The model errors
                // applied above are what the re-rendered form shows.
                if (!response.IsSuccess)
                {
                    var html = await this.RenderViewAsync("Edit", model, true);
                    return Json(new { success = false, Html = html });
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var html = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, Html = html });
            }

            await Notify(this._localizer["Updated category named %name%..."].Value.Replace("%name%", model.IssueCategory.NameTranslated));
            return Json(new { success = true });
        }


        /// <summary>
        ///     Get select issue category view.
        /// </summary>
        /// <param name="issueTypeId"></param>
        /// <returns> object of type Task&lt;IActionResult>. </returns>
        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SelectIssueCategory(Guid? issueTypeId)
        {
            // Only the issue types the user may add issues to are offered; the picker is shown by
            // default.
            var model = new SelectIssueCategoryFormVM()
            {
                AvalaibleIssueTypes = await GetIssueTypesPossibleToAdd(),
                ShowTypes = true,
            };

            // A caller that already knows the issue type fixes it and hides the type picker.
            if (issueTypeId.HasValue)
            {
                model.IssueTypeId = issueTypeId;
                model.ShowTypes = false;
            }

            return PartialView(model);
        }


        /// <summary>
        ///     Post select issue category webservice.
        /// </summary>
        /// <param name="model"> The model that we are using to post data. </param>
        /// <returns> object of type Task&lt;IActionResult>. </returns>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> SelectIssueCategory(SelectIssueCategoryFormVM model)
        {
            if (!ModelState.IsValid)
            {
                // The issue type list is not posted back with the form, so it is loaded again
                // before the view is re-rendered.
                model.AvalaibleIssueTypes = await GetIssueTypesPossibleToAdd();
                var html = await this.RenderViewAsync("SelectIssueCategory", model, true);
                return Json(new { success = false, Html = html });
            }

            // The chosen category is loaded to return its FullPathName, so the caller can display
            // where it sits in the tree.
            var issueCategory = await apiContext.IssueCategories.GetAsync(model.IssueCategoryId.Value);

            return Json(new { success = true, id = model.IssueCategoryId, name = issueCategory.FullPathName });
        }

        /// <summary>
        /// Loads every issue type and keeps those the current user may add.
        /// </summary>
        private async Task<List<Web.DTO.HelpDesk.IssueType.IssueTypeDto>> GetIssueTypesPossibleToAdd()
        {
            var alltypes = await apiContext.IssueTypes.GetAllAsync();

            return FilterIssueTypesPossibleToAdd(alltypes, this.User);
        }

        /// <summary>
        /// Static, so other code can apply the same type-to-permission rules to any user's claims.
        /// </summary>
        public static List<Web.DTO.HelpDesk.IssueType.IssueTypeDto> FilterIssueTypesPossibleToAdd(IEnumerable<Web.DTO.HelpDesk.IssueType.IssueTypeDto> allIssueTypeList, ClaimsPrincipal User)
        {
            var types = new List<Web.DTO.HelpDesk.IssueType.IssueTypeDto>();
            foreach (var type in allIssueTypeList.OrderBy(x => x.OrderIndex))
            {
                // Incident and Request both require PossibilityToAddServiceCategory, Change
                // requires PossibilityToEditServiceCategory, and Task, Reservation and Problem
                // each require their own add permission. A type with any other SystemTypeCode is
                // never included.
                if ((type.SystemTypeCode == IssueTypeCode.Incident && User.HasPermission(PermissionCode.PossibilityToAddServiceCategory))
                    || (type.SystemTypeCode == IssueTypeCode.Task && User.HasPermission(PermissionCode.PossibilityToAddTask))
                    || (type.SystemTypeCode == IssueTypeCode.Request && User.HasPermission(PermissionCode.PossibilityToAddServiceCategory))
                    || (type.SystemTypeCode == IssueTypeCode.Reservation && User.HasPermission(PermissionCode.PossibilityToAddReservation))
                    || (type.SystemTypeCode == IssueTypeCode.Problem && User.HasPermission(PermissionCode.PossibilityToAddProblem))
                    || (type.SystemTypeCode == IssueTypeCode.Change && User.HasPermission(PermissionCode.PossibilityToEditServiceCategory)))
                {
                    types.Add(type);
                }
            }

            // The result is sorted by OrderIndex, with ties broken by translated name.
            return types.OrderBy(x => x.OrderIndex).ThenBy(x=>x.NameTranslated).ToList();
        }


        /// <summary>
        ///     Delete the specified service issue category.
        /// </summary>
        /// <param name="id">  Primary key.</param>
        /// <returns> object of type Task&lt;IActionResult>. </returns>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueCategory)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // RemoveAsync returns the HTTP status code from the API.
            var result = await apiContext.IssueCategories.RemoveAsync(id);
            // Any status other than 204 No Content is reported as the category or a subcategory
            // being in use, whatever the real cause.
            if (result != System.Net.HttpStatusCode.NoContent)
            {
                await Notify(this._localizer["A category or subcategory is in use and cannot be deleted"].Value, ResultMessageLevel.Warning);
                return BadRequest();
            }

            return NoContent();
        }

        /// <summary>
        ///     Checks the new issue category.
        /// </summary>
        /// <param name="issueTypeId"> The identifier.</param>
        /// <returns> object of type Task&lt;JsonResult>. </returns>
        [MarkedAsSecured("No sensitive data exposed")]
        public async Task<JsonResult> CheckIssueCategory(Guid issueTypeId)
        {
            var categories = await apiContext.IssueCategories.GetAllAsync(issueTypeId);

            // A type with exactly one category returns that category's id and name, so the caller
            // can select it without showing a picker.
            if (categories.Count() == 1)
            {
                return Json(new { id = categories.FirstOrDefault().Id, name = categories.FirstOrDefault().NameTranslated });
            }
            else if(categories.Count() == 0)
            {
                return Json(new { noCategory = false });
            }
            else
            {
                return Json(new { noCategory = true });
            }
        }
    }
}
