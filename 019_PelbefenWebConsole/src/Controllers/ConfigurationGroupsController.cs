/*
 * Serves the console's configuration group screens: Kendo grid and tree data sources, plus
 * partial-view forms to create, edit and remove groups. Reads go through apiContext and AutoMapper
 * into view models, which are then shaped into objects the client widgets bind to. Each form
 * follows the same flow: the GET returns the partial form, and the POST validates it, maps its
 * ConfigurationGroup to an API command and calls the API. The POST answers with JSON; on failure,
 * data carries the re-rendered form HTML so the client can swap it in. GetNodeRead reads issue
 * categories rather than configuration groups.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Queries;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;


namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action inherits this permission requirement from the class; Remove repeats it on
    /// itself.
    /// </summary>
    [AuthorizePolice(PermissionCode.FullAccessToConfiguration)]
    public class ConfigurationGroupsController : FileUploadController
    {
        public ConfigurationGroupsController(ApiContext apiContext, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
        }

        public async Task<JsonResult> GetAll([DataSourceRequest] DataSourceRequest request)
        {
            // The full list is fetched from the API, and the grid request's paging, sorting and
            // filtering are applied in memory by ToDataSourceResult.
            var data = await apiContext.ConfigurationGroup.GetAllAsync();
            var model = mapper.Map<List<ConfigurationGroupVM>>(data);
            return Json(model.ToDataSourceResult(request));
        }
  
        /// <summary>
        /// Returns only the children the API reports for the given parent id, using the lowercase
        /// property names the tree binds to; hasChildren lets a node show as expandable before its
        /// next level is loaded.
        /// </summary>
        public async Task<JsonResult> GetNode(Guid? id)
        {
            var categories = await apiContext.ConfigurationGroup.GetAllForParentAsync(id);
            var items = mapper.Map<List<ConfigurationGroupVM>>(categories);
            var tree = items.Select(c => new
            {
                id = c.Id,
                name = c.Name,
                parentId = c.ParentId,
                hasChildren = c.HasChildren
            }).ToList();
            return Json(tree);
        }

        public async Task<JsonResult> GetNodeRead([DataSourceRequest] DataSourceRequest request, Guid? id, string nameFilter, Guid? issueTypeId)
        {
            // Every category for the issue type is loaded in one call, and the unfiltered list
            // stays in categories so that hasChildren below is computed over all nodes, not just
            // those kept after filtering.
            var data = await apiContext.IssueCategories.GetAllAsync(issueTypeId);
            List<IssueCategoryDto> categories = data;
            List<IssueCategoryVM> model = mapper.Map<List<IssueCategoryVM>>(categories);

            // With a search text the hierarchy is flattened, so matches come from any level;
            // without one, only the children of id are returned.
            if (nameFilter != null)
            {
                // Every space-separated word must occur, ignoring case, in the translated name or
                // the translated description; e.g. "disk err" keeps a category named "Disk errors"
                // but drops "Disk space".
                string[] filters = nameFilter.Split(' ');
                model = model.Where(x => filters.All(y => x.NameTranslated.ToUpper().Contains(y.ToUpper())
                    || (x.Description != null && x.DescriptionTranslated.ToUpper().Contains(y.ToUpper())))
                ).ToList();
            }
            else
            {
                model = model.Where(c => c.ParentId == id).ToList();
            }

            // hasChildren is looked up in the full category list, so a search hit that has
            // sub-categories still shows as expandable.
            var items = model.Select(c => new
            {
                id = c.Id,
                name = c.Name,
                nameTranslated = c.NameTranslated,
                descriptionTranslated = c.DescriptionTranslated ?? "",
                description = c.DescriptionTranslated ?? "",
                iconId = c.IconId,
                iconCode = c.Icon,
                hasChildren = categories.Any(x => x.ParentId == c.Id)
            }).ToList();

            return Json(items.ToDataSourceResult(request));
        }

        /// <summary>
        /// Opens an empty create form with parentId preset, so the new group is placed under the
        /// selected node.
        /// </summary>
        public async Task<IActionResult> Create(Guid? parentId)
        {
            ConfigurationGroupFormVM viewModel = new ConfigurationGroupFormVM
            {
                ConfigurationGroup = new ConfigurationGroupVM
                {
                    ParentId = parentId,
                }
            };

            return PartialView(viewModel);
        }

        [HttpPost]
        public async Task<IActionResult> Create(ConfigurationGroupFormVM model)
        {
            // Invalid input is answered with JSON holding the re-rendered form rather than a view,
            // so the client can replace the dialog content.
            if (!ModelState.IsValid)
            {
                var respModel = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, data = respModel });
            }

            try
            {
                var mappedModel = mapper.Map<CreateConfigurationGroupCommand>(model.ConfigurationGroup);

                var apiResult = await apiContext.ConfigurationGroup.CreateAsync(mappedModel);
                // ModelState is checked again after ApplyModelErrors so that errors returned by
                // the API re-render the form just like local validation errors.
                ApplyModelErrors(apiResult, null);

                if (!ModelState.IsValid)
                {
                    var respModel = await this.RenderViewAsync("Create", model, true);
                    return Json(new { success = false, data = respModel });
                }

                return Json(new { id = apiResult.Content.Id, success = true });
            }
            catch (Exception ex)
            {
                // Any exception is reported as a form-level error under the empty key and returned
                // with the re-rendered form, not as an error page.
                ModelState.AddModelError("", ex.Message);
                var respModel = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, data = respModel });
            }
        }

        public async Task<IActionResult> Edit(Guid id)
        {
            var target = await apiContext.ConfigurationGroup.GetAsync(id);
            ConfigurationGroupFormVM model = new ConfigurationGroupFormVM
            {
                ConfigurationGroup = mapper.Map<ConfigurationGroupVM>(target)
            };
            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> Edit(ConfigurationGroupFormVM model)
        {
            if (!ModelState.IsValid)
            {
                var respModel = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, data = respModel });
            }

            try
            {
                var mappedModel = mapper.Map<UpdateConfigurationGroupCommand>(model.ConfigurationGroup);

                var result = await apiContext.ConfigurationGroup.UpdateAsync(mappedModel, mappedModel.Id);
                ApplyModelErrors(result, null);
                // Unlike Create, success here is decided by result.IsSuccess, not by ModelState
                // after ApplyModelErrors.
                if (!result.IsSuccess)
                {
                    var respModel = await this.RenderViewAsync("Edit", model, true);
                    return Json(new { success = false, data = respModel });
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var respModel = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, data = respModel });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.FullAccessToConfiguration)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.ConfigurationGroup.RemoveAsync(id);

            // Only a 204 No Content answer from the API counts as a removal; any other status
            // becomes 400 for the caller.
            if (result != System.Net.HttpStatusCode.NoContent)
                return BadRequest();
            return NoContent();
        }
    }
}
