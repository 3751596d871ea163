/*
 * Serves the project screens: grid data, compact list and lookup data for pickers, create and edit
 * forms rendered as partial views and answered with JSON, removal, and two selection dialogs.
 * Every API call goes through apiContext.Projects, and DTOs are wrapped in view models before
 * serialization. Create and Edit build their commands from the form model, send them, and then
 * re-check ModelState. On success they return the id and name, so the client can update its own
 * list. The selection actions make no API call; they validate the posted choice and echo it back.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Project;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Project;
using Pelbefen.Web.DTO.Project.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// These class-level requirements are the only authorization on this controller's actions.
/// </summary>
[Authorize]
[AuthorizePolice(ModulePermission.AssetManagement)]
public class ProjectsController(IStringLocalizer<ProjectsController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, IHtmlLocalizer<SharedResource> _sharedLocalizer, ApiContext apiContext, TranslationService translationService, NotificationService notificationService, IMapper mapper) : BaseHorizonController(apiContext, notificationService, mapper)
{
    private readonly IStringLocalizer<ProjectsController> _localizer = localizer;
    private readonly IStringLocalizer<SharedResource> sharedLocalizer = sharedLocalizer;
    private readonly TranslationService translationService = translationService;

    #region List/ Grid

    public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request)
    {
        // The raw request is forwarded to the API client, and each DTO becomes a ProjectVM.
        var response = await apiContext.Projects.GetAllAsync(HttpContext.Request);

        var result = response.ToDataSourceResult<ProjectDto, ProjectVM>(dto => new ProjectVM(dto));
        return Json(result);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> AllForList(List<Guid> projectIds = null)
    {
        var response = await apiContext.Projects.GetAllForList(HttpContext.Request, projectIds);
        var result = response.ToDataSourceResult<ProjectListInlineDto, ProjectListInlineVM>(dto => new ProjectListInlineVM(dto));
        return Json(result);
    }

    public async Task<JsonResult> ValueMapper(Guid[] values)
    {
        // True for a null or empty array, because null is not > 0 and 0 is not > 0, so an empty
        // JSON array comes back without an API call.
        if (values?.Length is not > 0)
            return Json(new List<object>());

        // Duplicate ids are removed first, so [a, a, b] is queried as [a, b].
        var result = await apiContext.Projects.GetAllForList(HttpContext.Request, values.Distinct().ToList());

        return Json(
            result.Content.Select(x =>
            {
                // The id and display name come from ProjectListInlineVM and are reduced to
                // value/text pairs.
                var vm = new ProjectListInlineVM(x);
                return new { value = vm.Id, text = vm.Name };
            }).ToList()
        );
    }

    #endregion List/ Grid

    #region Create/ Edit

    public async Task<IActionResult> Create()
    {
        // A new form starts from a default ProjectFormVM.
        var model = new ProjectFormVM();
        return PartialView(model);
    }

    [HttpPost]
    public async Task<IActionResult> Create(ProjectFormVM model)
    {
        if (!ModelState.IsValid)
            return await JsonNotSucceedCreatePartial(model);

        try
        {
            // The command comes from the form model itself, not from AutoMapper.
            var command = model.GetCreateProjectCommand();
            var response = await apiContext.Projects.CreateAsync(command);
            ApplyModelErrors(response);
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);
            // This runs inside the try, so an exception from Notify is also reported through the
            // create form.
            await Notify(_localizer["Added new project {0}."].Value.Replace("{0}", model.Name));
            // The id and name are returned so the caller can add the new project without
            // reloading.
            return Json(new { succeed = true, id = response.Content.Id, name = model.Name });
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedCreatePartial(model);
        }
    }

    public async Task<IActionResult> Edit(Guid id)
    {
        // The DTO is wrapped directly into the form model.
        var dto = await apiContext.Projects.GetAsync(id);
        var model = new ProjectFormVM(dto);
        return PartialView(model);
    }

    [HttpPost]
    public async Task<IActionResult> Edit(ProjectFormVM model)
    {
        if (!ModelState.IsValid)
            return await JsonNotSucceedEditPartial(model);

        try
        {
            var command = model.GetUpdateProjectCommand();
            // The id is sent separately from the command.
            var response = await apiContext.Projects.UpdateAsync(command, model.Id);
            ApplyModelErrors(response);
            // Edit failures are rendered through the edit-partial helper.
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            return await JsonNotSucceedEditPartial(model);
        }
        // No notification is sent on edit; only the id and the posted name are returned.
        return Json(new { succeed = true, id = model.Id, name = model.Name });
    }

    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await apiContext.Projects.RemoveAsync(id);
        // Any status other than 204 yields a bare 400.
        if (response != HttpStatusCode.NoContent)
            return BadRequest();

        // The id is returned so the client can remove the matching entry.
        return Json(new { succeed = true, id });
    }

    #endregion Create/ Edit

    #region Selection

    public async Task<IActionResult> Select(Guid? viewDefinitionId)
    {
        // A null view definition falls back to a new empty one, so the grid always has one.
        var grid = new ProjectSelectGridVM("SelectionGrid")
        {
            SelectedViewDefinition = await GetViewDefinition(viewDefinitionId) ?? new()
        };
        // ViewDefinitionId is carried in the form so the POST can rebuild the same grid.
        return PartialView(new SelectItemsFormVM { Grid = grid, ViewDefinitionId = viewDefinitionId });
    }

    [HttpPost]
    public async Task<IActionResult> Select(SelectItemsFormVM model)
    {
        if (!ModelState.IsValid)
        {
            // The grid is not posted back, so it is rebuilt from the posted ViewDefinitionId
            // before the re-render.
            var grid = new ProjectSelectGridVM("SelectionGrid")
            {
                SelectedViewDefinition = await GetViewDefinition(model.ViewDefinitionId) ?? new()
            };
            // The posted model is re-rendered with the grid built above attached to it.
            model.Grid = grid;
            return await JsonNotSucceedPartial("Select", model);
        }

        // The selected items are echoed back without calling the API.
        return Json(new { succeed = true, selectedElements = model.SelectedItems });
    }

    public IActionResult SelectProject([FromQuery] List<Guid> projectIds)
    {
        // The ids are bound from repeated query keys, for example ?projectIds=a&projectIds=b.
        return PartialView(new SelectProjectFromListVM(projectIds));
    }

    [HttpPost]
    public async Task<IActionResult> SelectProject(SelectProjectFromListVM model)
    {
        if (!ModelState.IsValid)
        {
            // An invalid choice renders the SelectProject view directly as the HTML message.
            var retVal = await this.RenderViewAsync("SelectProject", model, true);
            return Json(new { succeed = false, message = retVal });
        }


        // Only the single chosen id is returned.
        return Json(new { succeed = true, projectId = model.SelectedProjectId });
    }


    #endregion Selection
}
